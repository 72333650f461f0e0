// Stand-in for UnityEngine.PlayerPrefs (Unity 4 API): the scripts keep nothing in it and only clear it, so it holds no keys.
namespace UnityEngine
{
    /// <summary>
    /// Clears nothing here, unlike Unity's DeleteAll, which removes every stored key.
    /// </summary>
    public static class PlayerPrefs
    {
        public static void DeleteAll() { }
    }
}
