/*
 * Describes one advertised app and uses Android JNI calls to check whether its package is
 * installed, launch it, or open its store page or web link. The current activity and package
 * manager are fetched once and held in static fields shared by every instance. Each method throws
 * ArgumentNullException when the field it needs is empty.
 */
using System;
using UnityEngine;

public class Extend_App
{
    public string name;
    public string packageName;
    public string icon;
    public string url;

    /// <summary>
    /// Because this field is static, the package manager is looked up through the activity only on
    /// the first call from any instance.
    /// </summary>
    static AndroidJavaObject packageManager;
    private AndroidJavaObject GetPackageManager()
    {
        if (packageManager == null)
        {
            AndroidJavaObject currentActivity = GetCurrentActivity();
            packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
        }
        return packageManager;
    }

    static AndroidJavaObject currentActivity = null;
    private AndroidJavaObject GetCurrentActivity()
    {
        if (currentActivity == null)
        {
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            currentActivity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        }
        return currentActivity;
    }

    /// <summary>
    /// On Android, getPackageInfo throws NameNotFoundException when the package is absent. That and
    /// any other failure are caught and reported as not installed.
    /// </summary>
    public bool isInstalled
    {
        get
        {
            if (string.IsNullOrEmpty(packageName))
            {
                throw new ArgumentNullException();
            }
            try
            {
                AndroidJavaObject pm = GetPackageManager();
                AndroidJavaClass cls_ApplicationPackageManager = new AndroidJavaClass("android/app/ApplicationPackageManager");
                // The GET_ACTIVITIES flag is read from the Java class rather than written as a
                // number.
                AndroidJavaObject packageInfo = pm.Call<AndroidJavaObject>("getPackageInfo", packageName, cls_ApplicationPackageManager.GetStatic<int>("GET_ACTIVITIES"));
                if (packageInfo != null)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }
    }
    /// <summary>
    /// Launches the package through its launch intent, and exceptions raised by the Java calls
    /// reach the caller.
    /// </summary>
    public void Open()
    {
        if (string.IsNullOrEmpty(packageName))
        {
            throw new ArgumentNullException();
        }
        try
        {
            AndroidJavaObject activity = GetCurrentActivity();
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");
            AndroidJavaObject pm = GetPackageManager();
            intent = pm.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
            activity.Call("startActivity", intent);
        }
        catch
        {
            throw;
        }
    }
    public void GetFromStore()
    {
        if (string.IsNullOrEmpty(packageName))
        {
            throw new ArgumentNullException();
        }

        try
        {
            AndroidJavaObject activity = GetCurrentActivity();
            AndroidJavaClass cls_Uri = new AndroidJavaClass("android.net.Uri");
            // The market scheme asks Android to open the package's page in an installed store app;
            // startActivity throws if no app handles it.
            AndroidJavaObject uri = cls_Uri.CallStatic<AndroidJavaObject>("parse", "market://details?id=" + packageName);

            AndroidJavaClass cls_Intent = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", cls_Intent.GetStatic<string>("ACTION_VIEW"), uri);

            activity.Call("startActivity", intent);
        }
        catch
        {
            throw;
        }
    }
    public void GetFromUrl()
    {
        if (string.IsNullOrEmpty(url))
        {
            throw new ArgumentNullException();
        }

        try
        {
            AndroidJavaObject activity = GetCurrentActivity();
            AndroidJavaClass cls_Uri = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uri = cls_Uri.CallStatic<AndroidJavaObject>("parse", url);

            AndroidJavaClass cls_Intent = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent", cls_Intent.GetStatic<string>("ACTION_VIEW"), uri);

            // CATEGORY_BROWSABLE limits the targets to activities that accept links, such as a
            // browser.
            intent.Call<AndroidJavaObject>("addCategory", cls_Intent.GetStatic<string>("CATEGORY_BROWSABLE"));

            activity.Call("startActivity", intent);
        }
        catch
        {
            throw;
        }
    }

}
