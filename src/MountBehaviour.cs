/*
 * Mount that holds the player's animated model on a seat point, enlarges the local player's
 * CharacterController while mounted, and adds MagnetControl for the FlyTakeCoin skill.
 * SetPlayerPosition must run before Start, because Start adds components to _TargetPlayer.
 * RemovePlayerFromMount undoes the parenting, the controller shape and the magnet, then destroys
 * the mount.
 */
using GameCommon;
using UnityEngine;

public class MountBehaviour : UnitBehaviour
{
    public MountData.eMountSkillType SkillOne;
    public MountData.eMountSkillType SkillTwo;
    public GameObject _TargetPlayer;

    CharacterController characterController;
    PlayerBehaviour pb;

    public void SetPlayerPosition(UnitBehaviour player)
    {
        _TargetPlayer = player.AnimStats._animation.gameObject;
        Transform _PlayerPosition = Helper.FindChildByName(transform, "PlayerPosition");
        Transform _ShotPosition = Helper.FindChildByName(transform, "ShotPosition");
        // From here the model moves with the mount. Only ride IDs 1 and 2 adjust the seat point;
        // other IDs keep its authored position.
        _TargetPlayer.transform.parent = _PlayerPosition;

        if (SaveDataManager.CurrentRideID == 1)
        {
            _PlayerPosition.transform.localPosition = new Vector3(0.037256f, -0.012442f, 0.046099f);
        }
        else if (SaveDataManager.CurrentRideID == 2)
        {
            _PlayerPosition.transform.localPosition = new Vector3(0.029676f, 0.308056f, 0.000515f);
        }
    }

    public void RemovePlayerFromMount(UnitBehaviour player)
    {
        // The model goes back under the player root with an identity local transform, and its run
        // animation is restarted.
        _TargetPlayer.transform.parent = player.gameObject.transform;
        player.AnimStats.StopAnimation();
        player.AnimStats.RunAnimation();
        _TargetPlayer.transform.localPosition = Vector3.zero;
        _TargetPlayer.transform.localEulerAngles = Vector3.zero;
        _TargetPlayer.transform.localScale = Vector3.one;

        MagnetControl magnetControl = _TargetPlayer.GetComponent<MagnetControl>();
        if (magnetControl)
        {
            Destroy(magnetControl);
        }

        if (characterController)
        {
            // These values reverse the larger shape set in Start. The controller belongs to the
            // local player found in Start.
            characterController.center = new Vector3(0f, 0.3f, 0f);
            characterController.height = 0.6f;
            characterController.radius = 0.15f;
        }

        Destroy(this.gameObject);
    }

    public void SetMountAnimation(string name = "xuanfu", WrapMode wrapMode = WrapMode.Loop)
    {
        Animation am = this.gameObject.GetComponent<Animation>();

        // Falls back to run when the requested clip is missing; if run is missing too, nothing
        // plays. A clip that plays loops at half speed.
        if (am[name] == null)
        {
            name = "run";
        }

        if (am[name])
        {
            am.Play(name);
            am[name].wrapMode = WrapMode.Loop;
            am[name].speed = 0.5f;
        }
    }

    void Start()
    {
        // Start uses the local player from GameFlow, not the unit passed to SetPlayerPosition.
        pb = GameFlow.Instance.LocalPlayerObj.GetComponent<PlayerBehaviour>();
        characterController = pb.GetComponent<CharacterController>();

        if (characterController)
        {
            characterController.center = new Vector3(0f, 1.09f, 0.23f);
            characterController.height = 1.6f;
            characterController.radius = 0.62f;
        }

        // Each skill slot set to FlyTakeCoin adds its own MagnetControl with allRoad on; other
        // skill types add nothing here.
        switch (SkillOne)
        {
            case MountData.eMountSkillType.FlyTakeCoin:
                {
                    MagnetControl magnetControl = _TargetPlayer.AddComponent<MagnetControl>();
                    magnetControl.allRoad = true;
                    break;
                }
            default:
                break;
        }

        switch (SkillTwo)
        {
            case MountData.eMountSkillType.FlyTakeCoin:
                {
                    MagnetControl magnetControl = _TargetPlayer.AddComponent<MagnetControl>();
                    magnetControl.allRoad = true;
                    break;
                }
            default:
                break;
        }
    }
}
