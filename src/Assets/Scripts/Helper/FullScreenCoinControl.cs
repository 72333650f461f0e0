/*
 * One-shot pickup burst that runs only when a local player exists. It plays a sound and spawns an
 * effect on the player that is destroyed after two seconds. It then collects nearby colliders and
 * flies each qualifying item to this object, delivering it to the player when it arrives.
 * Monsters, missiles, and silver and copper coins are turned into plain Coins first. The component
 * removes itself at the end of Start in every case.
 */
using UnityEngine;

public class FullScreenCoinControl : MonoBehaviour {

    float radius = 5;

    Collider[] colliders;

    ScenceInteractItem item;

    void Start()
    {
        if (GameFlow.Instance.LocalPlayerObj)
        {
            AudioController.Instance.Play(GameCommon.SoundID.FullScreenCoins, false, 3);
            EffectAssetManager.Instance.CreateEffect("effect_dianjin", GameFlow.Instance.LocalPlayerObj.transform, (obj) =>
            {
                EffectAssetManager.Instance.DestroyEffect(obj, 2);
            });
            // 1024 is bit 10, so only colliders on layer 10 within radius 5 are found.
            int layerMask = 1024;
            colliders = Physics.OverlapSphere(transform.position, radius, layerMask);
            foreach (Collider item in colliders)
            {
                if (item == null) continue;
                this.item = item.GetComponent<ScenceInteractItem>();
                // Items already carrying a FlyObjControl are in flight, so they are not launched
                // again.
                if (this.item != null && item.GetComponent<FlyObjControl>() == null)
                {
                    if (this.item.InnerData.type == GameCommon.InteractItemType.SilverCoin
                        || this.item.InnerData.type == GameCommon.InteractItemType.CopperCoin
                        || this.item.InnerData.type == GameCommon.InteractItemType.SmallMonster
                        || this.item.InnerData.type == GameCommon.InteractItemType.BigMonster
                        || this.item.InnerData.type == GameCommon.InteractItemType.Missile
                        || this.item.InnerData.type == GameCommon.InteractItemType.Coin
                        || this.item.InnerData.type == GameCommon.InteractItemType.BigCoin
                        || this.item.InnerData.type == GameCommon.InteractItemType.Diamond
                        || this.item.InnerData.type == GameCommon.InteractItemType.Gem)
                    {
                        // Coin, BigCoin, Diamond and Gem keep their type; the other five listed
                        // types become Coin.
                        if (this.item.InnerData.type != GameCommon.InteractItemType.Coin
                        && this.item.InnerData.type != GameCommon.InteractItemType.BigCoin
                        && this.item.InnerData.type != GameCommon.InteractItemType.Diamond
                        && this.item.InnerData.type != GameCommon.InteractItemType.Gem)
                        {
                            this.item.ChangeItemType(GameCommon.InteractItemType.Coin);
                        }
                        DoFly(this.item);
                    }
                }
            }
        }
        Destroy(this);
    }

    void DoFly(ScenceInteractItem si)
    {
        // A disabled collider no longer shows up in later overlap queries.
        si.collider.enabled = false;
        // Uses the overload without costTime, with a 0.25 second delay, so the flight takes the
        // default 0.5 seconds.
        si.gameObject.AddComponent<FlyObjControl>().StartMove(transform, 0.25f, () =>
        {
            GameFlow.Instance.LocalPlayerObj.SendMessage("OnMeetScenceInteractItem", si, SendMessageOptions.DontRequireReceiver);
        });

    }
}
