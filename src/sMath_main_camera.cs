/*
 * Locks the main camera to a 1280×720 aspect, keeps the screen awake, and plays a voice clip when
 * there is no network.
 */
using UnityEngine;

public class sMath_main_camera : MonoBehaviour
{

    private static float devWidth = 1280f;//设配宽度
    private static float devHeight = 720f;//设配高度
    private static float devAspect = devWidth / devHeight;
    
    private Camera mainCamera;

    // Use this for initialization
    void Start()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep; //让游戏中永远不会锁屏

        mainCamera = Camera.main;
        mainCamera.aspect = devAspect;
        // Half of 720 × 0.01 gives size 3.6, so the view is 7.2 units tall.
        mainCamera.orthographicSize = devHeight * 0.01f / 2;

        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            sMath_AudioManager.playVoiceMusic("nowifi");
        }
    }
}
