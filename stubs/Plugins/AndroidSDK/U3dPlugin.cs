// Stand-in of the Android ad/analytics SDK (Java class com.obritra.sdk.U3dPlugin, reached through AndroidJavaClass.CallStatic).
using System.Collections.Generic;
using UnityEngine;

namespace com.obritra.sdk
{
    public class U3dPlugin
    {
        /// <summary>One line per call: method and arguments.</summary>
        public static List<string> Calls = new List<string>();

        private static void Record(string method, params string[] args)
        {
            string line = method + "(" + string.Join(", ", args) + ")";
            Calls.Add(line);
            Debug.Log("U3dPlugin." + line);
        }

        /// <summary>Shows the ad or runs the action; answers id|0 on the next frame.</summary>
        public static void U3dCallIOS(string funcName, string strU3d, string strIOS)
        {
            Record("U3dCallIOS", funcName, strU3d, strIOS);
            global::com.unity3d.player.UnityPlayer.UnitySendMessage("UnityCallSDK", "SDKCallU3D", funcName + "|0");
        }

        /// <summary>Platform questions (100 is-Apple, 902 more games, 903 customer service) answer 0; an ad's readiness answers 1.</summary>
        public static string U3dCallIOSBackString(string funcName, string strU3d, string strIOS)
        {
            Record("U3dCallIOSBackString", funcName, strU3d, strIOS);
            return funcName == "100" || funcName == "902" || funcName == "903" ? "0" : "1";
        }

        public static void getGameProgress(string id, string arg1, string arg2, string arg3, string arg4)
        {
            Record("getGameProgress", id, arg1, arg2, arg3, arg4);
        }

        public static void getGameProgressZYSDK(string key, string value)
        {
            Record("getGameProgressZYSDK", key, value);
        }

        /// <summary>The state query: answered on the next frame through ThreadGetState.</summary>
        public static string getAndRe(string id, string strU3d, string strIOS)
        {
            Record("getAndRe", id, strU3d, strIOS);
            string data = "{\"id\":\"" + id + "\",\"state\":\"1\",\"timeInterval\":\"30\",\"totalClickTime\":\"0\",\"act\":\"60\"}";
            global::com.unity3d.player.UnityPlayer.UnitySendMessage("UnityCallSDK", "ThreadGetState", data);
            return "";
        }
    }
}
