/*
 * Spawns the "chongwu02" pet model on layer 16, stores PetID under the "Currentpet" save key, and
 * then sets a fixed rotation, scale and position for it.
 */
using UnityEngine;

public class UI_Menu_LoadPet : MonoBehaviour
{
    private GameObject Pet;

    void Awake()
    {
    }

    void Start()
    {
    }

    public void PetShow(int PetID)
    {
        // If a pet already exists it is destroyed, and a replacement is created and saved only for
        // IDs 1 to 4; with no previous pet, any ID is created and saved.
        if (Pet != null)
        {
            Destroy(Pet);
            if (PetID == 1)
            {
                Pet = PetAssetManager.CreatPet("chongwu02", 16,false); SaveDataHelper.SetInt("Currentpet", 1);
            }
            if (PetID == 2)
            {
                Pet = PetAssetManager.CreatPet("chongwu02", 16,false); SaveDataHelper.SetInt("Currentpet", 2);
            }
            if (PetID == 3)
            {
                Pet = PetAssetManager.CreatPet("chongwu02", 16,false); SaveDataHelper.SetInt("Currentpet", 3);
            }
            if (PetID == 4)
            {
                Pet = PetAssetManager.CreatPet("chongwu02", 16,false); SaveDataHelper.SetInt("Currentpet", 4);
            }
        }
        else
        {
            Pet = PetAssetManager.CreatPet("chongwu02", 16,false); SaveDataHelper.SetInt("Currentpet", PetID);
        }
        Debuger.Log("Pet  Ins");
        Pet.transform.eulerAngles = new Vector3(0, 180, 0);
        Pet.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
        Pet.transform.localPosition = new Vector3(-0.284f, 0.549f, 3.858f);
    }

    void Update()
    {
    }
}
