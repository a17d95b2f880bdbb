// Stand-in for an Android device reached through the engine's JNI bridge (AndroidJavaObject,
// AndroidJavaClass). It answers, by name, the classes, methods and constants that Extend_App calls.
// The host installs package names and reads the intents that were started.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        /// <summary>Host side: the packages installed on the device.</summary>
        public static readonly HashSet<string> InstalledPackages = new HashSet<string>();
        /// <summary>Host side: every intent passed to startActivity.</summary>
        public static readonly List<AndroidJavaObject> StartedActivities = new List<AndroidJavaObject>();

        public string ClassName { get; }
        // Intent and Uri state, readable by the host.
        public string Action { get; private set; }
        public string Data { get; private set; }
        public string Package { get; private set; }
        public List<string> Categories { get; } = new List<string>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            if (className == "android.content.Intent" && args.Length == 2)
            {
                Action = (string)args[0];
                Data = ((AndroidJavaObject)args[1]).Data;
            }
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);
        public T Call<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => (T)Invoke(methodName, args);

        public T GetStatic<T>(string fieldName)
        {
            switch (fieldName)
            {
                case "currentActivity": return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
                case "GET_ACTIVITIES": return (T)(object)1;
                case "ACTION_VIEW": return (T)(object)"android.intent.action.VIEW";
                case "CATEGORY_BROWSABLE": return (T)(object)"android.intent.category.BROWSABLE";
            }
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
        }

        /// <summary>
        /// Methods are matched by name alone, whatever class the object stands for, so parse or
        /// startActivity answer on any object, while a real JNI call needs the method on that Java
        /// class; startActivity only records the intent and launches nothing.
        /// </summary>
        object Invoke(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "getPackageManager": return new AndroidJavaObject("android.content.pm.PackageManager");
                case "getPackageInfo":
                    if (!InstalledPackages.Contains((string)args[0]))
                        throw new AndroidJavaException("android.content.pm.PackageManager$NameNotFoundException: " + args[0]);
                    return new AndroidJavaObject("android.content.pm.PackageInfo") { Package = (string)args[0] };
                case "getLaunchIntentForPackage":
                    if (!InstalledPackages.Contains((string)args[0])) return null;
                    AndroidJavaObject launch = new AndroidJavaObject("android.content.Intent") { Action = "android.intent.action.MAIN", Package = (string)args[0] };
                    launch.Categories.Add("android.intent.category.LAUNCHER");
                    return launch;
                case "parse": return new AndroidJavaObject("android.net.Uri") { Data = (string)args[0] };
                case "addCategory":
                    Categories.Add((string)args[0]);
                    return this;
                case "startActivity":
                    if (args[0] == null) throw new AndroidJavaException("java.lang.NullPointerException: intent is null");
                    StartedActivities.Add((AndroidJavaObject)args[0]);
                    return null;
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
