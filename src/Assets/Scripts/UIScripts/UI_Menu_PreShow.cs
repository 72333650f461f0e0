/*
 * Builds the 3D preview shown behind the menus: a single instance registers itself as Instance in
 * Awake. The RoleShow overloads replace the current role model with a freshly created one, attach
 * UI_Menu_Preview for touch handling and queue an intro clip followed by a looping "stand".
 * PetShow creates a pet into slot 0, tags it "Boss", offsets it according to its model name and
 * hands it to PeteatFood. The remaining methods destroy, hide or reposition the role and pet slots
 * using 1-based position ids.
 */
using UnityEngine;

public class UI_Menu_PreShow : MonoBehaviour
{
    public GameObject Role;
    /// <summary>
    /// Four pet slots addressed by 1-based position ids (slot = positionID - 1); PetShow fills only
    /// slot 0.
    /// </summary>
    public GameObject[] FollowPets = new GameObject[4];
    public GameObject CurrentShowPet;
    private GameObject Mount;
    private GameObject player;
    private Animation _animation;
    public RenderTexture texture;

    /// <summary>
    /// Local offsets for flying pets whose model name contains "qie" or "cat"; the entry used is
    /// the digit found in the name minus one, so there are five levels each.
    /// </summary>
    private Vector3[] Qiepos = new Vector3[]{ new Vector3(0f, 0.131f, 0f),
                                              new Vector3(0f,0.15f,0f),
                                              new Vector3(0f,0.12f,0f),
                                              new Vector3(0f,0.12f,0f),
                                              new Vector3(0f,0.07f,0f)};

    private Vector3[] Catpos = new Vector3[]{ new Vector3(0f, 0.17f, 0f),
                                              new Vector3(0f,0.15f,0f),
                                              new Vector3(0f,0.08f,0f),
                                              new Vector3(0f,0.06f,0f),
                                              new Vector3(0f,0.04f,0f)};
    
    /// <summary>
    /// Set in Awake, so the most recently awakened instance wins.
    /// </summary>
    public static UI_Menu_PreShow Instance = null;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Showobj 0 queues "ui_1" and 1 queues "ui_4", each followed by a looping "stand"; any other
    /// value leaves the role stopped after StopAnimation.
    /// </summary>
    public void RoleShow(int RoleID,int Showobj=0,int Layers=16)
    {
        if (Role != null)
        {
            // The old role is removed at once rather than at the end of the frame, before the
            // replacement is created.
            DestroyImmediate(Role);
        }

        string RoleData = RoleAssetmanager.Instance.GetRoleData(RoleID);
        Role = PlayerAssetManager.CreatRole(RoleData, Layers);
        
        if (Role.GetComponent<UI_Menu_Preview>() == null)
        {
            Role.AddComponent<UI_Menu_Preview>();
        }

        // The role object is new on every call, so exactly one controller is added per role.
        PlayerAnimationController tmpPlayerAnimationController =Role.AddComponent<PlayerAnimationController>();
        tmpPlayerAnimationController.StopAnimation();
        if (Showobj == 0)
        {
            tmpPlayerAnimationController.CrossFadeQueued("ui_1", WrapMode.Once, 0, 1.0f);
            tmpPlayerAnimationController.CrossFadeQueued("stand", WrapMode.Loop, 0, 0.5f);
        }
        else if (Showobj == 1)
        {
            tmpPlayerAnimationController.CrossFadeQueued("ui_4", WrapMode.Once, 0, 1.0f);
            tmpPlayerAnimationController.CrossFadeQueued("stand", WrapMode.Loop, 0, 0.5f);
        }
    }
    public void RoleShow()
    {
        int RoleID = 1;
        // The worn clothing id replaces the role id only when it lies in that role's range: 1–7
        // for role 1, 8–10 for role 2, 11–13 for role 3 and 14–16 for role 4. For example,
        // clothing 9 with role 2 gives RoleID 9, while clothing 9 with role 1 falls back to RoleID
        // 1.
        if ((SaveDataManager.CurUseClothers != 0 && SaveDataManager.CurUseClothers <= 7 && SaveDataManager.CurrentRoleID == 1) || (SaveDataManager.CurUseClothers > 7 && SaveDataManager.CurUseClothers <= 10 && SaveDataManager.CurrentRoleID == 2) || (SaveDataManager.CurUseClothers > 10 && SaveDataManager.CurUseClothers <= 13 && SaveDataManager.CurrentRoleID == 3) || (SaveDataManager.CurUseClothers > 13 && SaveDataManager.CurUseClothers <= 16 && SaveDataManager.CurrentRoleID == 4))
        {
            RoleID = SaveDataManager.CurUseClothers;
        }
        else
        {
            RoleID = SaveDataManager.CurrentRoleID;
        }

        if (Role != null)
        {
            DestroyImmediate(Role);
        }
        Role = PlayerAssetManager.CreatRole(RoleAssetmanager.Instance.GetRoleData(RoleID), 16);
        if (Role.GetComponent<UI_Menu_Preview>() == null)
        {
            Role.AddComponent<UI_Menu_Preview>();
        }
        PlayerAnimationController tmpPlayerAnimationController =Role.AddComponent<PlayerAnimationController>();
        tmpPlayerAnimationController.StopAnimation();
        tmpPlayerAnimationController.CrossFadeQueued("ui_1", WrapMode.Once, 0, 1.0f);
        tmpPlayerAnimationController.CrossFadeQueued("stand", WrapMode.Loop, 0, 0.5f);
    }

    public void PetShow(int petID, int positionID,bool IsEvolveShader=false)
    {
        if (IsEvolveShader)
        {
            if (PetAssetManager.Instance.IsGround(petID))
            {
                FollowPets[0] = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(petID), 16,false);
                FollowPets[0].tag = "Boss";
            }
            else
            {
                FollowPets[0] = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(petID), 16,false);
                FollowPets[0].tag = "Boss";
            }
            // Applies the UnlitTextureColor effect to the pet's second child, so the model needs
            // at least two children here.
            FollowPets[0].transform.GetChild(1).gameObject.AddComponent<UnlitTextureColor>().BackHalfFromWhiteColor();
        }
        else
        {
            if (PetAssetManager.Instance.IsGround(petID))
            {
                FollowPets[0] = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(petID), 16,false);
                FollowPets[0].tag = "Boss";
                // A ground pet whose instance name contains "05" is pushed back to z -0.114.
                if (FollowPets[0].name.Contains("05"))
                {
                    FollowPets[0].transform.localPosition = new Vector3(0, 0, -0.114f);
                }
            }
            else
            {
                FollowPets[0] = PetAssetManager.CreatPet(PetAssetManager.Instance.GetModel(petID), 16,false);
                FollowPets[0].tag = "Boss";
                // Tests the digits 1 through 5 in order, and a later match overwrites an earlier
                // one: "cat2" gets Catpos[1], (0, 0.15, 0), while a name containing both 1 and 3
                // ends up with entry 3.
                for (int i = 1; i <= Qiepos.Length; i++)
                {
                    if (FollowPets[0].name.Contains("cat"))
                    {
                        if (FollowPets[0].name.Contains(i.ToString()))
                        {
                            FollowPets[0].transform.localPosition = Catpos[i-1];
                        }
                    }
                    else if (FollowPets[0].name.Contains("qie"))
                    {
                        if (FollowPets[0].name.Contains(i.ToString()))
                        {
                            FollowPets[0].transform.localPosition = Qiepos[i-1];
                        }
                    }
                }
            }
        }

        if (FollowPets != null && FollowPets.Length > 0 && FollowPets[0] != null)
        {
            // The new slot-0 pet becomes PeteatFood.Curpet.
            PeteatFood.Curpet = FollowPets[0];
        }
    }
    public void MountShow(int mountID, int ui)
    {
    }

    public void DesCurrentRole()
    {
        if (Role != null)
        {
            Destroy(Role);
        }
    }

    /// <summary>
    /// Calls Destroy on every slot, empty ones included; the catch rethrows unchanged.
    /// </summary>
    public void DesCurrentPet()
    {
        if (FollowPets != null)
        {
            try
            {
                for (int i = 0; i < FollowPets.Length; i++ )
                {
                    Destroy(FollowPets[i]);
                }
            }
            catch (System.Exception)
            {
                
                throw;
            }
            
        }
    }

    public void DesCurrentPet(int positionID)
    {
        // positionID is 1-based; a value of 0 or above 4 throws IndexOutOfRangeException before
        // the null test.
        if (FollowPets != null && FollowPets[positionID - 1] != null)
        {
            Destroy(FollowPets[positionID - 1]);
        }
    }
    public void ShowCurrentPet(bool isShow)
    {
        // CurrentShowPet is the pet most recently moved by SetPetToCenter.
        if (CurrentShowPet != null)
        {
            CurrentShowPet.active = isShow;
        }
    }

    public void DesCurrentMount()
    {
    }

    /// <summary>
    /// Moves the slot's pet to (0, 0.3, 0) and records it as CurrentShowPet for ShowCurrentPet.
    /// </summary>
    public void SetPetToCenter(int positionID)
    {
        if (FollowPets[positionID - 1] != null)
        {
            FollowPets[positionID - 1].transform.localPosition = new Vector3(0, 0.3f, 0);
            CurrentShowPet = FollowPets[positionID - 1];
        }
    }

    public void SetPetToMainUIPos(int positionID)
    {
        Vector3 objPos;
        // Slots 1 and 2 sit at the top at x ±0.248, and slots 3 and 4 lower at x ±0.448. Other ids
        // fall back to slot 1's position, but still index positionID - 1 in the assignment below.
        switch (positionID)
        {
            case 1:
                objPos = new Vector3(-0.248f, 0.575f, 0f);
                break;
            case 2:
                objPos = new Vector3(0.248f, 0.575f, 0f);
                break;
            case 3:
                objPos = new Vector3(-0.448f, 0.275f, 0f);
                break;
            case 4:
                objPos = new Vector3(0.448f, 0.275f, 0f);
                break;
            default:
                objPos = new Vector3(-0.248f, 0.575f, 0f);
                break;
        }
        FollowPets[positionID - 1].transform.localPosition = objPos;
    }
}
