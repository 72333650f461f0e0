/*
 * Stacks the right-hand button column. On first enable, the buttons' original local positions are
 * stored in a static cache. NotifyUpdate restores those positions, then lowers the y of each
 * active button by the summed collider heights of the inactive buttons before it. For example, if
 * the first button is inactive and its collider is 80 high, every active button after it has its y
 * reduced by 80.
 */
using UnityEngine;

public class UI_Menu_Right : MonoBehaviour
{
    [SerializeField]
    private UIButton[] mBtns;
    /// <summary>
    /// Static, so the first instance to be enabled fixes the cached positions for every instance,
    /// with the array sized by that instance's mBtns.
    /// </summary>
    private static Vector3[] mPosCache = null;
    private void OnEnable()
    {
        if(mPosCache == null)
        {
            mPosCache = new Vector3[mBtns.Length];
            for (int i = 0, cnt = mPosCache.Length; i < cnt; i++)
            {
                mPosCache[i] = mBtns[i].transform.localPosition;
            }
        }
    }
    public void NotifyUpdate()
    {
        Reset();


        float deltaHeight = 0;
        for(int i=0,cnt = mBtns.Length;i<cnt;i++)
        {
            float orgY = mBtns[i].transform.localPosition.y;
            // activeInHierarchy implies activeSelf, so a button counts as active whenever its own
            // active flag is set, even under an inactive parent.
            if (mBtns[i].gameObject.activeInHierarchy  || mBtns[i].gameObject.activeSelf)
            {
                float x = mBtns[i].transform.localPosition.x;
                float y = mBtns[i].transform.localPosition.y - deltaHeight;
                float z = mBtns[i].transform.localPosition.z;
                mBtns[i].transform.localPosition = new Vector3(x, y, z);
            }
            else
            {
                deltaHeight += GetHeight(i);
            }
        }
    }

    private void Reset()
    {
        for(int i=0,cnt = mPosCache.Length; i<cnt ;i++)
        {
            mBtns[i].transform.localPosition = mPosCache[i];
        }
    }

    private float GetHeight(int index)
    {
        // Each button needs a BoxCollider, whose y size is taken as its height.
        return mBtns[index].GetComponent<BoxCollider>().size.y;
    }
}
