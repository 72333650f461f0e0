/*
 * Handles a portal scene item that leads either to travel mode or to boss mode. Start rolls the
 * boss chance from simpleData. InitTransport removes any sprint boost, hides UI_Main, disables
 * touch input, detaches the follow camera and tweens it to the portal's side. PlayAnimation then
 * shrinks the player into the portal and places effect and vortex cameras whose field of view
 * narrows in Update. After a splash and a vortex spin it switches the game flow state, leaves the
 * player at zero scale and recycles the item. OnDestroy removes the effect and both cameras.
 */
using UnityEngine;
using System.Collections;

public class TransportControl : MonoBehaviour
{
    private PlayerBehaviour pb;

    private bool bossMode;
    private VortexEffect vortexEffect;
    private GameObject effectObj;
    private GameObject effectCamera;
    private GameObject vortexCamera;

    void Start()
    {
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        ScenceInteractItem item = GetComponent<ScenceInteractItem>();
        // simpleData is a percent chance. With "30", Random.Range(0, 100) returns 0 to 99, and 30
        // of those values are below 30, so boss mode is chosen 30% of the time. Otherwise the item
        // is recycled at once. Empty simpleData means ordinary travel.
        if (!string.IsNullOrEmpty(item.InnerData.simpleData))
        {
            // The text must parse as a 16-bit integer, or the Convert call throws.
            int percent = System.Convert.ToInt16(item.InnerData.simpleData);
            if (Random.Range(0, 100) < percent)
            {
                bossMode = true;
            }
            else
            {
                InteractAssetManager.Instance.RecycleItem(gameObject);
            }
        }
        else
        {
            bossMode = false;
        }
    }

    void Update()
    {
        if (vortexEffect && vortexEffect.enabled)
        {
            // The vortex angle advances by 150 per second toward 500 while the effect is enabled.
            vortexEffect.angle = Mathf.MoveTowards(vortexEffect.angle, 500, 150 * Time.deltaTime);
        }
        if (fovStart)
        {
            // Both cameras narrow toward a 15 degree field of view at 10 degrees per second once
            // fovStart is set.
            effectCamera.camera.fieldOfView = Mathf.MoveTowards(effectCamera.camera.fieldOfView, 15, Time.deltaTime * 10);
            vortexCamera.camera.fieldOfView = Mathf.MoveTowards(vortexCamera.camera.fieldOfView, 15, Time.deltaTime * 10);
        }
    }
        
    public void InitTransport()
    {
        // Destroying the sprint component first runs its OnDestroy, which restores the speed, the
        // controller centre and invincibility.
        if (pb.GetComponent<StartSprintControl>())
        {
            Destroy(pb.GetComponent<StartSprintControl>());
        }
        UIManager.Instance.CloseUI("UI_Main", false);
        EasyTouch.SetEnabled(false);
        RuntimeGlobalValue.FollowCamera.lookAtTarget = null;
        // The camera ends 12 units along +x from the portal and turned to -90 yaw, so it looks
        // back at the portal from the side.
        iTween.MoveTo(RuntimeGlobalValue.FollowCameraObj, transform.position + new Vector3(12, 0, 0), 2f);
        iTween.RotateTo(RuntimeGlobalValue.FollowCameraObj, new Vector3(0, -90, 0), 2f);
        StartCoroutine("PlayAnimation");
    }

    bool fovStart = false;
    IEnumerator PlayAnimation()
    {
        pb.AnimStats.StopAnimation();
        iTween.ScaleTo(pb.gameObject, Vector3.zero, 1.7f);
        // The x offset cancels the portal's own x, so the player moves to world x 0, 0.2 below the
        // portal and at its z.
        iTween.MoveTo(pb.gameObject, transform.position + new Vector3(-transform.position.x, -0.2f, 0f), 1.7f);
        pb.DisableFollowPets(true);
        pb.PawnContorl.Stop();
        pb.PawnContorl.enablePawnMove = false;
        pb.AnimStats.JumpAnimation06(0.5f);
        yield return new WaitForSeconds(1.5f);
        // The cameras are created only if both are missing, so a second run reuses them.
        if (effectCamera == null && vortexCamera == null)
        {
            effectCamera = Instantiate(AssetLoader.Instance.LoadAsset("EffectCamera", "Prefabs/")) as GameObject;
            vortexCamera = Instantiate(AssetLoader.Instance.LoadAsset("VortexCamera", "Prefabs/")) as GameObject;
        }
        vortexCamera.transform.position = transform.position + new Vector3(12, 0, 0);
        effectCamera.transform.position = transform.position + new Vector3(12, 0, 0);
        fovStart = true;
        vortexEffect = vortexCamera.GetComponent<VortexEffect>();
        EffectAssetManager.Instance.CreateEffect("cd_GO_01_all", transform, delegate(GameObject o) { effectObj = o; });
        UIManager.Instance.ShowUI("UI_SplashScreen", true, UIManager.UIRootType.Normal);
        yield return new WaitForSeconds(0.3f);
        vortexEffect.enabled = true;
        yield return new WaitForSeconds(1.4f);
        // In boss mode, a player in the relay or ghost state causes no state change and no sound.
        if (bossMode)
        {
            if (!pb.RelayOrGhostState)
            {
                GameFlow.Instance.SetState((long)GameFlowState.E_BossMode);
                AudioController.Instance.Play(GameCommon.SoundID.IntoTravel, false, 3);
            }
        }
        else
        {
            GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.IntoTravelMode, 1);
            GameFlow.Instance.SetState((long)GameFlowState.E_Travel);
            AudioController.Instance.Play(GameCommon.SoundID.IntoTravel, false, 3);
        }
        vortexEffect.angle = 0;
        vortexEffect.enabled = false;
        // The player is left at zero scale after the tweens.
        pb.transform.localScale = Vector3.zero;
        pb.DisableFollowPets(false);
        InteractAssetManager.Instance.RecycleItem(gameObject);
    }

    void OnDestroy()
    {
        EffectAssetManager.Instance.DestroyEffect(effectObj);
        Destroy(effectCamera);
        Destroy(vortexCamera);
        StopCoroutine("PlayAnimation");
    }
}
