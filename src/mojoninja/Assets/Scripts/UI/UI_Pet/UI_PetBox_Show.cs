/*
 * Exposes as public fields the inspector-assigned parts of one pet box: quality stars, level
 * label, lights, selection tag, icon, lock and in-use sprites.
 */
using System.Collections.Generic;
using UnityEngine;


public class UI_PetBox_Show : MonoBehaviour 
{
    public bool SelectStatus;
    public GameObject[] QualityStars;
    public UILabel CurrentLevelLabel;
    public GameObject ForgroundLight;
    public GameObject BackgroundLight;
    public GameObject SelectTag;
    public UISprite PetIcon;
    public UISprite PetLock;
    public UISprite PetUsingTag;
    List<Vector3> QualityStarPostions;
    void Start()
    {
     
           
      
        
    }

    // Update is called once per frame
    void Update()
    {
          
    }

    void Awake()
    {
       
    }
    public void OnDoButtonClick()
    {
        
    }
}
