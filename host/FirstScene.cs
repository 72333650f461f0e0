// The objects of the game's first scene, built the way Unity
// would load them from the scene file before the first frame: every object is filled inactive, then switched on,
// so that Awake runs once all of a scene's components are in place.
using UnityEngine;

public static class FirstScene
{
    /// <summary>Builds the first scene: the UI (AssetLoader, UIManager with the NGUI roots and the 2DUICamera),
    /// the _MainLight, FramesPerSecond, LogManager, the JPush proxy, and the GameFlow object with DontDestroy
    /// and the managers that GameFlow.OnStart switches on (placed disabled, as the scene holds them).</summary>
    public static GameFlow Build()
    {
        // AssetLoader serves the whole game (its async load queue runs on it), so it outlives the level loads
        Place("AssetLoader", typeof(AssetLoader), typeof(DontDestroy));
        Place("UIManager", typeof(UIManager));
        Place("_MainLight", typeof(Light));
        Place("FramesPerSecond", typeof(FramesPerSecond));
        Place("LogManager", typeof(LogManager));
        Place("EvleLiaJPushProxy", typeof(EvleLiaJPushProxy));

        GameObject flow = new GameObject("GameFlow");
        flow.SetActive(false);
        GameFlow gameFlow = flow.AddComponent<GameFlow>();
        gameFlow.loadQueue = new int[0];
        flow.AddComponent<DontDestroy>();
        flow.AddComponent<AudioSource>();
        System.Type[] managers =
        {
            typeof(AudioController), typeof(SceneAssetManager), typeof(ScenceInteractObjectManager),
            typeof(PetAssetManager), typeof(RoleAssetmanager), typeof(RewardAssetManager), typeof(TaskAssetManager),
            typeof(AchieveAssetManager), typeof(ItemsAssetManageer), typeof(MountAssetManager),
            typeof(FiltersFontAssetManager),
        };
        foreach (System.Type type in managers)
        {
            ((Behaviour)flow.AddComponent(type)).enabled = false;
        }
        flow.SetActive(true);
        return gameFlow;
    }

    static void Place(string name, params System.Type[] components)
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        foreach (System.Type component in components)
        {
            go.AddComponent(component);
        }
        go.SetActive(true);
    }
}
