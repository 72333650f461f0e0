/*
 * IntoTravelMode moves the run into travel. It puts the player in the TravelTime state, stops its
 * movement and controller, and copies the follow camera's pose, field of view, background and
 * skybox onto a VortexCamera prefab instance. The TravelEffect coroutine then shows a splash
 * screen and starts the vortex spin after 0.3 s. After another 1.4 s it sets the game flow to
 * E_Travel and destroys this component, and OnDestroy then removes the vortex camera.
 */
using UnityEngine;
using System.Collections;

public class TransferControl : MonoBehaviour
{
	private VortexEffect ve;
    private PlayerBehaviour pb;

    private GameObject veObj;

    private bool veStart = false;
    
    void Start()
    {
    }

	void Update()
	{
        if (veStart)
        {
            // The angle grows by 400 per second toward 1000. In the 1.4 s before the component is
            // destroyed, it advances about 560 from its starting value.
            ve.angle = Mathf.MoveTowards(ve.angle, 1000, 400 * Time.deltaTime);
        }
	}

	public void IntoTravelMode()
	{
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        pb.SetState((long)StateMachine.StateType.TravelTime);
        pb.PawnContorl.enablePawnMove = false;
        pb.PawnContorl.controller.enabled = false;

        veObj = Instantiate(AssetLoader.Instance.LoadAsset("VortexCamera", "Prefabs/")) as GameObject;
        veObj.transform.position = RuntimeGlobalValue.FollowCameraObj.transform.position;
        veObj.transform.rotation = RuntimeGlobalValue.FollowCameraObj.transform.rotation;
        veObj.camera.fieldOfView = RuntimeGlobalValue.FollowCameraObj.camera.fieldOfView;
        veObj.camera.backgroundColor = RuntimeGlobalValue.FollowCameraObj.camera.backgroundColor;
        veObj.AddComponent<Skybox>().material = RuntimeGlobalValue.FollowCameraObj.GetComponent<Skybox>().material;
        ve = veObj.GetComponent<VortexEffect>();
        ve.enabled = true;
        ve.radius = Vector2.one;

        StartCoroutine("TravelEffect");
	}

    IEnumerator TravelEffect()
    {
        UIManager.Instance.ShowUI("UI_SplashScreen", true, UIManager.UIRootType.Normal);
        yield return new WaitForSeconds(0.3f);
        veStart = true;
        yield return new WaitForSeconds(1.4f);
        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.IntoTravelMode, 1);
        GameFlow.Instance.SetState((long)GameFlowState.E_Travel);
        AudioController.Instance.Play(GameCommon.SoundID.IntoTravel, false, 3);
        // Destroying the component runs OnDestroy, which removes the vortex camera.
        Destroy(this);
    }

    void OnDestroy()
    {
        Destroy(veObj);

        // StopCoroutine by name matches the coroutine that was started by the same string.
        StopCoroutine("TravelEffect");
    }
}
