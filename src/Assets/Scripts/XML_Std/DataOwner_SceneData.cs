/*
 * Asset container that holds one SceneData record as a ScriptableObject.
 */
using GameCommon;

using UnityEngine;

public class DataOwner_SceneData : ScriptableObject
{
    public SceneData data;
}
