/*
 * Loads the app list XML from StreamingAssets once, keeps the parsed document in a static field,
 * and turns its app elements into Extend_App objects. GetAppsConfig must finish before GetApps
 * returns anything but null.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.Networking;

public class Extend_AppsConfig
{
    static XmlDocument appsConfig = null;
    static string xmlDownLoadUrl = "";
    /// <summary>
    /// The file is read through UnityWebRequest because on Android StreamingAssets sits inside the
    /// package and cannot be opened as a plain file.
    /// </summary>
    static string xmlPrefabPath = Application.streamingAssetsPath + "/Extend/Config/ExtendConfig.xml";
    public static string iconPrefabPath = Application.streamingAssetsPath + "/Extend/Icon";

    /// <summary>
    /// Does nothing once loaded. A network error is only logged, and the document is still built
    /// from whatever text came back; it is kept only once that text parses, so a failed load is
    /// tried again.
    /// </summary>
    public static IEnumerator GetAppsConfig()
    {
        Debug.Log("---------GetAppsConfig1---------");
        if (appsConfig != null)
        {
            yield break;
        }
        Debug.Log("---------GetAppsConfig2---------");
        Debug.Log("xmlPath:" + xmlPrefabPath);
        UnityWebRequest request = UnityWebRequest.Get(xmlPrefabPath);
        yield return request.Send();
        if (request.isNetworkError)
        {
            Debug.Log("---------GetAppsConfig2 Error---------");
        }
        string text = request.downloadHandler.text;
        request.Dispose();
        XmlDocument document = new XmlDocument();
        Debug.Log(text);
        document.InnerXml = text;
        appsConfig = document;
        Debug.Log("---------GetAppsConfig3---------");
    }

    /// <summary>
    /// Each app element must contain name, icon, package and url children. If one is missing, the
    /// indexer returns null and reading InnerText throws.
    /// </summary>
    public static Extend_App[] GetApps()
    {
        Debug.Log("---------GetApps1---------");
        if (appsConfig == null)
        {
            return null;
        }
        // GetElementsByTagName finds app elements at any depth, in document order, and that order
        // sets the order of the returned array.
        XmlNodeList xmlNodeList = appsConfig.GetElementsByTagName("app");
        Extend_App[] apps = new Extend_App[xmlNodeList.Count];
        for (int i = 0; i < xmlNodeList.Count; i++)
        {
            apps[i] = new Extend_App();
            apps[i].name = xmlNodeList[i]["name"].InnerText;
            apps[i].icon = xmlNodeList[i]["icon"].InnerText;
            apps[i].packageName = xmlNodeList[i]["package"].InnerText;
            apps[i].url = xmlNodeList[i]["url"].InnerText;
        }
        Debug.Log("---------GetApps2---------");
        return apps;
    }
}
