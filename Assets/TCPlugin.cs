/*
 * On Android only, calls a static run method of a native Java class on the app's UI thread,
 * passing it the current Unity activity; on any other platform Init does nothing.
 */
using UnityEngine;

public class TCPlugin {
    public const string Version = "8-1.23";
    private const string pluginClassName = "com.branonex.gymnastics2d.Runable";
    private const string methodName = "run";
    /**
    * Must be called before others native method
    * 
    * Usually calls in Start method
    */
    public static void Init() {
        // The Java bridge classes used below work only on an Android player.
        if (Application.platform != RuntimePlatform.Android) {
            return;
        }
        AndroidJavaClass ucp = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject curActivity = ucp.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaClass pluginClass = new AndroidJavaClass(pluginClassName);
        // The captured call runs later on the UI thread, so Init may return before run executes.
        AndroidJavaRunnable runnable = delegate() {
            pluginClass.CallStatic(methodName, curActivity);
        };
        curActivity.Call("runOnUiThread", runnable);
    }
}
