/*
 * Keeps a cloud layer under the follow camera horizontally and lifts it as the camera rises above
 * a threshold height. Start takes the base height from the item's world position and the threshold
 * from simpleData as an offset above it. If simpleData2 is set, it starts a fade that hides every
 * tinted particle material until the player's z passes that value, then raises their alpha frame
 * by frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CloudFollowControl : MonoBehaviour {

    /// <summary>
    /// Divisor for the cloud's rise: the larger it is, the less the clouds climb with the camera.
    /// </summary>
    public float precent = 1.5f;
    public float moveLimit = 100;

    public GameObject currentCameraObj;

    float axisCloud_Y = 0;  // 移动距离

    float axisCamera_Y = 0; // 相机目前高度。
    float baseCloudY = 0;   // 云层初始高度

    ScenceInteractItem item;

    PlayerBehaviour pb;

    Transform myTransform;


    Transform cameraTransform;

    void Start () 
    {
        myTransform = transform;

        item = GetComponent<ScenceInteractItem>();

        currentCameraObj = RuntimeGlobalValue.FollowCameraObj;

        cameraTransform = currentCameraObj.transform;

        pb = (GameFlow.Instance.LocalPlayerObj).GetComponent<PlayerBehaviour>();

        baseCloudY = item.worldPos.y;

        if (!string.IsNullOrEmpty(item.InnerData.simpleData))
        {
            // simpleData is parsed as an integer offset, so a non-numeric value throws a
            // FormatException here.
            moveLimit = int.Parse(item.InnerData.simpleData) + baseCloudY;
        }
        else
            moveLimit = baseCloudY;

        if (!string.IsNullOrEmpty(item.InnerData.simpleData2))
        {
            StartCoroutine(OnBegin(int.Parse(item.InnerData.simpleData2)));
        }
    }

    void Update () 
    {
        if (currentCameraObj)
        {
            Vector3 camPostion = cameraTransform.position;
            // Only x and z follow the camera; the cloud's height changes only in the branch below.
            myTransform.position = new Vector3(camPostion.x,myTransform.position.y,camPostion.z);
            
            axisCamera_Y = camPostion.y;

            // 移动判定。
            // 云层最大移动距离axisCloud_Y = ( 相机位置 - 移动判定高度 ) * ( atan ( 相机位置 - 移动判定高度 ) / ( π / 2 ) ) * ( 1 / 移动比值 )
            if (axisCamera_Y > moveLimit)
            {   
                // Worked example: camera 10 above the limit gives atan(10)=1.471, then /1.571 =
                // 0.937, ×10 = 9.37, ÷1.5 = 6.24 of rise. Near the limit the atan factor is close
                // to 0, so the rise starts gently.
                axisCloud_Y = (axisCamera_Y - moveLimit) * ( Mathf.Atan(axisCamera_Y - moveLimit) / 1.5707964f ) * ( 1/ precent );
                myTransform.position = new Vector3(myTransform.position.x, baseCloudY + axisCloud_Y, myTransform.position.z);
            }

        }
    }

    IEnumerator OnBegin(float moveDis)
    {
        List<Material> myMaterial = new List<Material>();
        ParticleSystem[] particals = gameObject.GetComponentsInChildren<ParticleSystem>();

        foreach (ParticleSystem item in particals)
        {
            Material material = item.renderer.material;
            if (material.HasProperty("_TintColor"))
            {
                myMaterial.Add(material);
            }
        }
        if (myMaterial.Count == 0)
        {
            yield break;
        }
        Color32 myColor = new Color32();
        foreach (Material item in myMaterial)
        {
             // myColor ends up holding the last material's tint, and the fade loop below reapplies
             // that colour to every material.
             myColor = item.GetColor("_TintColor");
            item.SetColor("_TintColor", new Color32(myColor.r, myColor.g, myColor.b, 0));
        }
        while (pb.transform.position.z < moveDis)
        {
            yield return null;
        }
        float alp = 0;
        while (alp < 100)
        {
            // Alpha is cast to a byte, so it climbs by one step every 20 frames and the loop ends
            // after 2000 frames at 99.
            alp += 0.05f;
            foreach (Material item in myMaterial)
            {
                item.SetColor("_TintColor", new Color32(myColor.r, myColor.g, myColor.b, (byte)alp));
            }
            yield return null;
        }
    }

}
