/*
 * Spawns a pooled effect through EffectAssetManager, named after the given object, at the override
 * target's position or at this object's position.
 */
using UnityEngine;
[CutsceneEventOverrideName("Spawn Effect")]
[AddComponentMenu("Cutscene/Events/Spawn Effect")]
public class Event_SpawnEffect : CutsceneEvent
{
	[CutsceneEventExclude]
	void Start ()
	{
	}

    public void SpawnEffect(GameObject obj ,GameObject overridetarget, float time)
    {
        // The callback runs once the effect exists. It schedules the effect for destruction after
        // `time` seconds and removes the AssetLoader component from this object.
        EffectAssetManager.Instance.CreateEffect(obj.name, overridetarget.transform.position, o =>
            {
                EffectAssetManager.Instance.DestroyEffect(o, time);
                Destroy(gameObject.GetComponent<AssetLoader>());
            });
    }
    public void SpawnEffect(GameObject obj, float time)
    {
        EffectAssetManager.Instance.CreateEffect(obj.name, transform.position, o =>
        {           
            EffectAssetManager.Instance.DestroyEffect(o, time);
            Destroy(gameObject.GetComponent<AssetLoader>());
        });
    }
}
