/*
 * Shrinks the start size of the first child's particle system to zero after a 0.5 second delay.
 * SetReset restores size 0.3 and restarts the delay.
 */
using UnityEngine;

public class CoinEffectControl : MonoBehaviour {

    PlayerBehaviour pb;

    ParticleSystem ps;
    float current;
    bool check;

    public float intervalTime = 0.5f;
    public float speed = 0.3f;
	
	void Start () 
    {
        pb = (GameFlow.Instance.LocalPlayerObj).GetComponent<PlayerBehaviour>();
        if (this.gameObject.transform.childCount == 0)
        {
            Destroy(this);
            return;
        }
        ps = this.gameObject.transform.GetChild(0).GetComponent<ParticleSystem>();
        current = ps.particleSystem.startSize;
    }

    void Update()
    {
        // Once the size reaches zero, updates stop until SetReset raises it again.
        if (current == 0)
            return;

        intervalTime -= Time.deltaTime;
        // check stays true until SetReset. At speed 0.3, shrinking from 0.3 to zero takes one
        // second.
        if(intervalTime < 0)
        {
            check = true;
        }
    
        if (check)
        {
            current = Mathf.MoveTowards(current, 0, speed * Time.deltaTime);
            ps.particleSystem.startSize = current;
        }
    }

    public void SetReset()
    {
        check = false;
        if (ps)
        {
            ps.particleSystem.startSize = 0.3f;
        }

        current = ps.particleSystem.startSize;
        intervalTime = 0.5f;
    }
}
