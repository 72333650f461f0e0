/*
 * Turns the local player into a timed ghost. BeginToGhost records the revive point, adds the
 * current role's ghost-drug bonus to the base 10-second duration, updates the drug counters, task
 * and achievement events, swaps the player's skinned-mesh materials for a ghost material, and
 * starts OnGhost. The coroutine moves the player to the revive point, waits 1.5 seconds, makes the
 * mode invincible and restarts running, then counts down the duration, kills the player and
 * destroys this component. OnDestroy restores the saved materials and clears invincibility and the
 * ghost flag. The static material list carries the originals from the swap to the restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GhostControl : MonoBehaviour {

    float existTime = 10;
    GameObject revivePoint;
    float time;

    PlayerBehaviour pb;

    /// <summary>
    /// Originals are stored in renderer order, so the restore walks the same renderers in the same
    /// order to read them back.
    /// </summary>
    static List<Material> playerMaterial = new List<Material>();

    public void BeginToGhost(GameObject rPos)
    {
        revivePoint = rPos;

        pb = (GameFlow.Instance.LocalPlayerObj).GetComponent<PlayerBehaviour>();
        //魂魄持续时间
        existTime +=  RoleAssetmanager.Instance.GetGhostDrugPro(GameFlow.Instance.mode == GameFlow.GameMode.Endless ? SaveDataManager.CurrentRoleID : SaveDataManager.LevelCurRoleID);

        SaveDataManager.GhostDrugProCount--;
        SaveDataManager.UseGhostDrug++;

        AudioController.Instance.Play(GameCommon.SoundID.Revive, false, 2);
        pb.RelayOrGhostState = true;
        ChangeMaterial(true);

        GlobalEvent.NotifyTaskChanged(GameCommon.TaskData.eTaskConditionType.UseGhost, 1);
        GlobalEvent.NotifyAchieveChanged(GameCommon.AchieveData.eAchieveConditionType.BuyGhostProp,1);
        StartCoroutine("OnGhost");
    }

    static Material changeTarget;

    public static void ChangeMaterial(bool changed)
    {
        if(changed)
        {            
            changeTarget = AssetLoader.Instance.LoadMaterial("ghost_mat", "Prefabs/");
            playerMaterial.Clear();

            if (GameFlow.Instance.LocalPlayerObj)
            {
                SkinnedMeshRenderer[] ts = GameFlow.Instance.LocalPlayerObj.GetComponentsInChildren<SkinnedMeshRenderer>();
                for (int i = 0; i < ts.Length; i++)
                {
                    // For example, renderer A with two materials and renderer B with one store A's
                    // materials at indices 0 and 1 and B's at index 2. A then gets two ghost
                    // slots.
                    if (ts[i].sharedMaterials.Length > 1)
                    {
                        for (int j = 0; j < ts[i].renderer.materials.Length; j++)
                        {
                            playerMaterial.Add(ts[i].sharedMaterials[j]);
                        }
                        ts[i].sharedMaterials = new Material[] { changeTarget, changeTarget };
                    }
                    else
                    {
                        playerMaterial.Add(ts[i].sharedMaterial);
                        ts[i].sharedMaterial = changeTarget;
                    }
                }
            }
        }
        else
        {
            int count = 0;
            SkinnedMeshRenderer[] ts = GameFlow.Instance.LocalPlayerObj.GetComponentsInChildren<SkinnedMeshRenderer>();
            if (playerMaterial != null && ts != null)
            {
                for (int i = 0; i < ts.Length; i++)
                {
                    if (ts[i].sharedMaterials.Length > 1)
                    {
                        ts[i].sharedMaterials = new Material[] { playerMaterial[count], playerMaterial[count + 1] };
                        // The count advances by A's new slot count of 2, so B reads index 2.
                        count += ts[i].sharedMaterials.Length;
                    }
                    else
                    {
                        ts[i].renderer.material = playerMaterial[count++];
                    }
                }
            }
        }
    }

    IEnumerator OnGhost()
    {
        pb.gameObject.AddComponent<FullScreenCoinControl>();

        pb.transform.position = revivePoint.transform.position;
        yield return new WaitForSeconds(1.5f);
        Destroy(revivePoint);
        GameFlow.Instance.CurrentMode.invincible = true;

        (RuntimeGlobalValue.FollowCamera as FollowCamera_Normal).ForceSmoothY = false;
        FollowCameraBase.SetCamera(FollowCameraBase.CamType.Normal, pb.transform, 0);
        pb.PawnContorl.enablePawnMove = true;
        pb.SetState((long)StateMachine.StateType.Run);
        pb.PawnContorl.MoveDefault(-1);
        // The countdown uses frame time and starts only after the 1.5-second wait. With a bonus of
        // 5, the ghost lasts 15 seconds.
        while(existTime > 0)
        {
            existTime -= Time.deltaTime;
            yield return null;
        }
        pb.Dead();

        // Destroying the component runs OnDestroy, which undoes the material swap and the
        // invincibility.
        Destroy(this);
    }

    void OnDestroy()
    {
        ChangeMaterial(false);
        GameFlow.Instance.CurrentMode.invincible = false;

        pb.RelayOrGhostState = false;
        
    }

}
