/*
 * Prepares a run before the endless or level state starts. Enter runs a coroutine that first waits
 * for the matching loading screen. It then builds the player from the chosen role or outfit and
 * creates the pets in slots 1 to 3. Some level ids replace the player or pets with fixed ones and
 * update the level-role and level-pet save fields. Finally it creates the follow camera, binds
 * touch input to it, clears the per-turn data and sets the mode's state.
 */
using System.Collections;
using GameCommon;
using UnityEngine;
using System;
using System.Collections.Generic;

public class G_RunReadyState : FSMState<GameFlow>
{
    /// <summary>
    /// The player built for this run. Level-specific branches replace it, and UnloadPlayer destroys
    /// it.
    /// </summary>
    private PlayerBehaviour pb;

    public G_RunReadyState(long id) : base(id)
	{
	}

	public override void Enter(GameFlow owner)
	{
		base.Enter (owner);

        // The work runs as a coroutine so the loading screen can show over several frames.
        owner.StartCoroutine(OnEnter(owner));
	}

    IEnumerator OnEnter(GameFlow owner) 
    {
        // Level mode uses its own loading screen; every other mode uses the general one.
        if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
            yield return CustomerUpdateMono.Instance.StartCoroutine(UI_LoadingLevel.Show());
        }
        else
        {
            yield return CustomerUpdateMono.Instance.StartCoroutine(UI_Loading.Show());
        }
        

        TaskAssetManager.Instance.GetData();
        UIManager.Instance.CloseUI("UI_Ready", true);
        UIManager.Instance.CloseUI("UI_Menu", true);

        String playerModel = String.Empty;
        // An outfit model is used only when the outfit number falls in the current role's range:
        // role 1 takes 1 to 7, role 2 takes 8 to 10, role 3 takes 11 to 13, role 4 takes 14 to 16.
        // For example, outfit 9 gives the outfit model for role 2 but the default model for role
        // 1.
        if ((SaveDataManager.CurUseClothers != 0 && SaveDataManager.CurUseClothers < 8 && SaveDataManager.CurrentRoleID == 1) ||
            (SaveDataManager.CurUseClothers > 7 && SaveDataManager.CurUseClothers < 11 && SaveDataManager.CurrentRoleID == 2) ||
            (SaveDataManager.CurUseClothers > 10 && SaveDataManager.CurUseClothers < 14 && SaveDataManager.CurrentRoleID == 3) ||

            (SaveDataManager.CurUseClothers > 13 && SaveDataManager.CurUseClothers < 17 && SaveDataManager.CurrentRoleID == 4))
        {
            playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.CurUseClothers);
        }
        else
        {
            playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.CurrentRoleID);
        }

        pb = owner.CreateLocalPlayer(playerModel, SaveDataManager.CurrentRoleID).GetComponent<PlayerBehaviour>();

        // Save slots 1 to 3 map to FollowPets indices 0 to 2. An id of 0 means the slot is empty.
        for (int i = 1; i <= 3; ++i)
        {
            int petID = SaveDataManager.GetPetInPos(i);
            if (petID != 0)
            {
                pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
            }
        }

        // At story progress 0 the pets just created are destroyed and the player is kept.
        if (SaveDataManager.StoryProgress == 0)
        {
            UnloadPlayer(false, true);
        }

        // The level id is read in every mode, but it is used only in level mode. With no level
        // selected it is 1.
        int loadedLevelId = (owner.GetState((long)GameFlowState.E_Level) as G_LevelMode).NowLevelId;
        if (GameFlow.Instance.mode == GameFlow.GameMode.Level)
        {
            // Levels 5, 9, 12, 18, 20 and 24 destroy the player and pets, build a fixed role, set
            // it as the audio role, clear the level-pet fields and recreate the saved pets.
            if (loadedLevelId == 5)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 4;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 4).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 4;

                ResetData(false, true);

                for (int i = 1; i <= 3; ++i)
                {
                    int petID = SaveDataManager.GetPetInPos(i);
                    if (petID != 0)
                    {
                        pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
                    }
                }
            }
            else if (loadedLevelId == 8)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 2;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 2).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 2;

                Dictionary<PetEvolveData.EvolveSkill, float> skills = 
                    new Dictionary<PetEvolveData.EvolveSkill, float>();

                skills.Add(PetEvolveData.EvolveSkill.E_Duration, 0.5f);
                skills.Add(PetEvolveData.EvolveSkill.E_StartEnergyFull, 0f);
                skills.Add(PetEvolveData.EvolveSkill.E_CollectGem, 2f);
                skills.Add(PetEvolveData.EvolveSkill.E_CoolDown, 0.3f);

                SaveDataManager.PetIDInLevel = 1;
                PetAssetManager.Instance.VirtualPetLevel = 39;
                pb.FollowPets[0] = owner.CreatePetByID(1, skills).GetComponent<PetBehaviour>();
            }
            else if (loadedLevelId == 9)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 5;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 1).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 5;

                ResetData(false, true);

                for (int i = 1; i <= 3; ++i)
                {
                    int petID = SaveDataManager.GetPetInPos(i);
                    if (petID != 0)
                    {
                        pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
                    }
                }
            }
            else if (loadedLevelId == 12)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 3;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 3).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 3;
                ResetData(false, true);

                for (int i = 1; i <= 3; ++i)
                {
                    int petID = SaveDataManager.GetPetInPos(i);
                    if (petID != 0)
                    {
                        pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
                    }
                }
            }
            else if (loadedLevelId == 17)
            {
                UnloadPlayer(false, true);

                ResetData(true, false);

                Dictionary<PetEvolveData.EvolveSkill, float> skills =
                    new Dictionary<PetEvolveData.EvolveSkill, float>();

                skills.Add(PetEvolveData.EvolveSkill.E_RideAndSprint, 0f);
                skills.Add(PetEvolveData.EvolveSkill.E_Duration, 0.5f);
                skills.Add(PetEvolveData.EvolveSkill.E_CollectGem, 2f);
                skills.Add(PetEvolveData.EvolveSkill.E_StartEnergyFullAndRealeyes, 0f);

                SaveDataManager.PetIDInLevel = 2;
                PetAssetManager.Instance.VirtualPetLevel = 39;
                pb.FollowPets[0] = owner.CreatePetByID(2, skills).GetComponent<PetBehaviour>();
            }
            else if (loadedLevelId == 20)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 4;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 4).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 4;
                ResetData(false, true);

                for (int i = 1; i <= 3; ++i)
                {
                    int petID = SaveDataManager.GetPetInPos(i);
                    if (petID != 0)
                    {
                        pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
                    }
                }
            }
            else if (loadedLevelId == 18)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 3;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 3).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 3;
                ResetData(false, true);

                for (int i = 1; i <= 3; ++i)
                {
                    int petID = SaveDataManager.GetPetInPos(i);
                    if (petID != 0)
                    {
                        pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
                    }
                }
            }
            else if (loadedLevelId == 24)
            {
                UnloadPlayer(true, true);

                SaveDataManager.LevelCurRoleID = 2;
                playerModel = RoleAssetmanager.Instance.GetRoleData(SaveDataManager.LevelCurRoleID);
                pb = owner.CreateLocalPlayer(playerModel, 2).GetComponent<PlayerBehaviour>();
                AudioController.Instance.ReplaceRoleID = 2;
                ResetData(false, true);

                for (int i = 1; i <= 3; ++i)
                {
                    int petID = SaveDataManager.GetPetInPos(i);
                    if (petID != 0)
                    {
                        pb.FollowPets[i - 1] = owner.CreatePetByID(petID).GetComponent<PetBehaviour>();
                    }
                }
            }
            else
            {
                ResetData(true, true);
            }
        }
        else
        {
            ResetData(true, true);
        }

        pb.AnimStats.StopAnimation();

        // The follow camera comes from a prefab and is stored globally, so G_RunEndState.Exit can
        // destroy it. Touch input uses this camera.
        RuntimeGlobalValue.FollowCameraObj = UnityEngine.Object.Instantiate(AssetLoader.Instance.LoadAsset("Main3DCamera", "Prefabs/")) as GameObject;
        EasyTouch.SetCamera(RuntimeGlobalValue.FollowCameraObj.camera);
        RuntimeGlobalValue.FollowCameraObj.transform.position = new Vector3(10,0,0);

        AudioController.Instance.SetAudioSource(pb.gameObject);
        // The global directional light is turned off for the run.
        RuntimeGlobalValue.GlbDirLit.gameObject.SetActive(false);
        
        
        // Per-turn data is cleared before the mode state is set, so the run starts from zero.
        owner.OneTurnData.Clear();
        if (GameFlow.Instance.mode == GameFlow.GameMode.Endless)
            owner.SetState((long)GameFlowState.E_Endless);
        else
            owner.SetState((long)GameFlowState.E_Level);

        UIManager.UIEventNotify(UIEventType.ShowRewardProgress, 0.001f);
        UIManager.UIEventNotify(UIEventType.ShowPoints, 0);
    }

	public override void Run (GameFlow owner)
	{
		base.Run (owner);
	}

	public override void Exit (GameFlow owner)
	{
		base.Exit (owner);
	}


    /// <summary>
    /// Destroys the pets in the first three FollowPets slots and, when asked, the player. Destroy
    /// is deferred to the end of the frame, and the array entries themselves are not cleared.
    /// </summary>
    void UnloadPlayer(bool unloadPlayer, bool unloadPet)
    {
        if (unloadPet)
        {
            for (int i = 0; i < 3; ++i)
            {
                if (pb.FollowPets[i] != null)
                    MonoBehaviour.Destroy(pb.FollowPets[i].gameObject);
            }
        }

        if (unloadPlayer)
        {
            MonoBehaviour.Destroy(pb.gameObject);
        }
    }

    /// <summary>
    /// Same rule as in G_LevelMode: player copies the current role into LevelCurRoleID, and pet
    /// clears the level pet id and the virtual pet level.
    /// </summary>
    void ResetData(bool player, bool pet)
    {
        if (player)
        {
            SaveDataManager.LevelCurRoleID = SaveDataManager.CurrentRoleID;
        }
        if (pet)
        {
            SaveDataManager.PetIDInLevel = 0;
            PetAssetManager.Instance.VirtualPetLevel = 0;
        }
    }
}
