/*
 * Each instance is one app tile. Init stores the app, shows the installed or not-installed badge
 * and starts loading the icon from StreamingAssets. A click opens the app if it is installed, or
 * its store page otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Extend_ScrollViewAppsItem : MonoBehaviour
{
    public Extend_App app;
    public Image imageIcon;
    public Image imageDownload;
    public Image imageDownloaded;

    public AudioClip audioClick;

    // Use this for initialization
    public void Init(ref Extend_App app)
    {
        Debug.Log("------------Init1-------");
        this.app = app;
        CheckIsDownloadAndSetImage();
        Debug.Log("------------Init2-------");
        StartCoroutine(LoadIcon());
        Debug.Log("------------Init3-------");
    }

    public void CheckIsDownloadAndSetImage()
    {
        if (app.isInstalled)
        {
            imageDownload.enabled = false;
            imageDownloaded.enabled = true;
        }
        else
        {
            imageDownload.enabled = true;
            imageDownloaded.enabled = false;
        }
    }

    //加载图标图片
    IEnumerator LoadIcon()
    {
        Debug.Log("-------enter LoadIcon----");
        // Only the file name after the last slash is kept, so "icons/game.png" gives "game.png",
        // which is then looked up in the local icon folder.
        string iconName = app.icon.Substring(app.icon.LastIndexOf('/') + 1);
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(Extend_AppsConfig.iconPrefabPath + "/" + iconName);
        Debug.Log("-----------" + request.url + "------------");
        yield return request.Send();
        // If loading fails, the texture is null and the tile is left without an icon.
        Texture2D textureLoaded = DownloadHandlerTexture.GetContent(request);
        request.Dispose();
        if (textureLoaded == null)
        {
            yield break;
        }
        // The sprite covers the whole texture and has its pivot at the centre.
        Sprite newSprite = Sprite.Create(textureLoaded, new Rect(0, 0, textureLoaded.width, textureLoaded.height), new Vector2(0.5f, 0.5f));
        imageIcon.sprite = newSprite;
        gameObject.SetActive(true);
        if (newSprite != null)
        {
            Debug.Log("-----------create icon newSprite success ------------");
        }

    }

    public void OnButtonDown()
    {
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        // isInstalled is queried again at click time rather than taken from the badge state.
        if (app.isInstalled)
        {
            app.Open();
        }
        else
        {
            app.GetFromStore();
        }
    }

    /// <summary>
    /// Checking again on focus updates the badge after the user returns from the store or from the
    /// installed app.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        CheckIsDownloadAndSetImage();
    }
}
