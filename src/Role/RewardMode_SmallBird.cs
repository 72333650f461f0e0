/*
 * Enemy bird for the reward mode: its hit points come from the object name, 1 for SmallBird, 2 for
 * MiddleBird and 3 for BigBird. A trigger hit from an object named paopao_gongji(Clone) or
 * item_04_hudun(Clone) plays an effect and takes one point. At zero, the first kind of hit swaps
 * the box collider for a sphere trigger, tweens the bird upward and destroys it after 4.5 s; the
 * second kind destroys it at once. Both destroy the object that hit it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using GameCommon;
using System;

public class RewardMode_SmallBird : MonoBehaviour 
{
    /// <summary>
    /// Names other than the three listed leave this at 0, so the first hit takes it to -1 and the
    /// zero branch runs.
    /// </summary>
    int BirdBlood;
    void Start()
    {
        if (transform.name == "SmallBird")
        {
            BirdBlood = 1;
        }
        else if (transform.name == "MiddleBird")
        {
            BirdBlood = 2;
        }
        else if (transform.name == "BigBird")
        {
            BirdBlood = 3;
        }
    }
    void Update()
    {
    }
    void OnTriggerEnter(Collider mycollider)
    {
        if (mycollider.name == "paopao_gongji(Clone)")
        {
            Debuger.Log("Duang,Duang");
            EffectAssetManager.Instance.CreateEffect("paopao_baozha", transform.localPosition, new System.Action<GameObject>((o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 1.0f);
            }));
            BirdBlood--;
            // The added SphereCollider lets this conversion run only once; later hits only lower
            // BirdBlood.
            if (BirdBlood <= 0 && gameObject.GetComponent<SphereCollider>() == null)
            {
                transform.name = "paopao_guai(Clone)";
                EffectAssetManager.Instance.CreateEffect("paopao_guai", transform, null);
                Destroy (gameObject.GetComponent<BoxCollider>());
                gameObject.AddComponent<SphereCollider>().radius = 0.5f;
                gameObject.GetComponent<SphereCollider>().isTrigger = true;
                // The tween takes 4 seconds, so the 4.5 s Destroy removes the bird after it
                // arrives.
                TweenPosition.Begin (gameObject, 4, new Vector3 (0, 2001, transform.position.z + 8));
                Destroy (mycollider.gameObject);
                Destroy (gameObject,4.5f);
            }
        }
        else if (mycollider.name == "item_04_hudun(Clone)")
        {
            EffectAssetManager.Instance.CreateEffect("paopao_baozha", transform.localPosition, new System.Action<GameObject>((o) =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, 1.0f);
            }));
            BirdBlood--;
            if (BirdBlood <= 0)
            {
                // Destroy takes effect at the end of the frame, so the lines below still use this
                // object's position and name.
                Destroy(gameObject);
                EffectAssetManager.Instance.CreateEffect("paopao_guai", transform.localPosition, new System.Action<GameObject>((o) =>
                {
                    EffectAssetManager.Instance.DestroyEffect(o, 1.0f);
                }));
                transform.name = "paopao_guai(Clone)";
                Destroy(mycollider.gameObject);
            }
        }
        else if (mycollider.name == "role_01_grace")
        {
        }
    }

    /// <summary>
    /// Waits 2 seconds of scaled time and then calls ShotReady on RewardMode_Shot.
    /// </summary>
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(2.0f);
        RewardMode_Shot.Instance.ShotReady();
    }
}
