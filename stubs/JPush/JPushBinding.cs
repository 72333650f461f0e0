// Stand-in for JPushBinding (JPush Unity plugin): there is no phone or push service here, so the calls only log.
using UnityEngine;

namespace JPush
{
    public static class JPushBinding
    {
        public static void setDebug(bool enable)
        {
            Debug.Log("JPush: setDebug " + enable);
        }

        // Registers for pushes; messages would come back to the object of that name. Nothing comes here.
        public static void initJPush(string gameObjectName, string setting)
        {
            Debug.Log("JPush: initJPush for " + gameObjectName + " (no push service here)");
        }

        public static void isQuit()
        {
            Debug.Log("JPush: isQuit");
        }
    }
}
