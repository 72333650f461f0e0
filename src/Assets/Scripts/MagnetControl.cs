/*
 * Pulls nearby collectibles to this object. Start spawns a magnet effect on the local player and
 * keeps a reference to it in effectObj. Every 0.05 seconds it queries colliders on layer 10 within
 * 1.5 units. Each coin, silver coin, copper coin, full-screen coin, big coin, diamond or gem is
 * flown here over 0.25 seconds, and the player gets the pickup message when it arrives.
 */
using UnityEngine;

public class GlobalMagnetControl : MonoBehaviour
{
    Transform myTransform;
    float radius = 1.5f;

    Collider[] colliders;

    ScenceInteractItem item;

    public GameObject effectObj;

    // Use this for initialization
    void Start()
    {
        myTransform = this.transform;
        EffectAssetManager.Instance.CreateEffect("Hero_xitieshi", GameFlow.Instance.LocalPlayerObj.transform, (o) => { effectObj = o; });

        // Starts at once and repeats every 0.05 seconds until the component is destroyed.
        InvokeRepeating("OnUpdate", 0, 0.05f);
    }

    void OnUpdate()
    {
        int layerMask = 1024;
        colliders = Physics.OverlapSphere(myTransform.position, radius, layerMask);

        foreach (Collider item in colliders)
        {
            this.item = item.GetComponent<ScenceInteractItem>();
            // Items already flying are skipped, so each one is launched once.
            if (this.item != null && item.GetComponent<FlyObjControl>() == null)
            {
                if (this.item.InnerData.type == GameCommon.InteractItemType.Coin
                    || this.item.InnerData.type == GameCommon.InteractItemType.SilverCoin
                    || this.item.InnerData.type == GameCommon.InteractItemType.CopperCoin
                    || this.item.InnerData.type == GameCommon.InteractItemType.FullScreenCoin
                    || this.item.InnerData.type == GameCommon.InteractItemType.BigCoin
                    || this.item.InnerData.type == GameCommon.InteractItemType.Diamond
                    || this.item.InnerData.type == GameCommon.InteractItemType.Gem)
                {
                    DoFly(this.item);
                }
            }
        }
    }

    void DoFly(ScenceInteractItem si)
    {
        // Disabling the collider keeps the item out of the next overlap queries.
        si.collider.enabled = false;
        // No delay and a 0.25 second flight, through the overload that takes costTime.
        si.gameObject.AddComponent<FlyObjControl>().StartMove(transform, 0, 0.25f, () =>
        {
            GameFlow.Instance.LocalPlayerObj.SendMessage("OnMeetScenceInteractItem", si, SendMessageOptions.DontRequireReceiver);
        });
    }
}
