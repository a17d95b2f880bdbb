/*
 * Fills a horizontal scroll view with one item per configured app except this game itself, and
 * builds one toggle per page. It keeps the toggle for the visible page on. Page positions are
 * worked out from the app count as fractions of the scroll range. The paging buttons slide to
 * these positions, and Update works out the current page from the scroll position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Extend_ScrollViewApps : MonoBehaviour
{
    public int countPerPage = 3;
    public ScrollRect scrollRect;
    public Extend_ScrollViewAppsItem appItemPrefab;
    public Toggle togglePrefab;
    public Transform toggleParent;

    public AudioClip audioClick;

    Toggle[] toggles;
    IEnumerator slideCoroutine;
    bool isInteractable = false;
    public bool setInteractable {
        get
        {
            return isInteractable;
        }
        set
        {
            isInteractable = value;
        }
    }

    int currentPageIndex;
    float ratePerItem;
    float ratePerPage;
    int overflowItemNumber;
    // Use this for initialization
    IEnumerator Start()
    {
        Debug.Log("-------------Start-------");
        yield return Extend_AppsConfig.GetAppsConfig();
        Extend_App[] apps = Extend_AppsConfig.GetApps();
        Debug.Log("-------------Start-------" +apps.Length);
        int appCount = apps.Length;
        for (int i = 0; i < apps.Length; i++)
        {
            if (apps[i].packageName == Const.Instance.PACKAGE_NAME)
            {
                appCount--;
            }
            else
            {
                AddAppItemToScrollView(apps[i]);
            }
        }

        // With 7 apps and 3 per page, there is 1 leftover item and 3 pages, ratePerItem = 1/(7-3)
        // = 0.25 and ratePerPage = 0.75. This holds because the scroll range spans only the items
        // beyond the first visible page.
        overflowItemNumber = appCount % countPerPage;
        int pageNumber = (int)Mathf.Ceil(appCount / (float)countPerPage);
        ratePerItem = appCount > 1 ? (1f / (appCount - countPerPage)) : 1;
        ratePerPage = countPerPage * ratePerItem;
        InitToggles(pageNumber);
        // Paging and Update do nothing until the pages and toggles exist.
        isInteractable = true;
    }

    public void AddAppItemToScrollView(Extend_App app)
    {
        Extend_ScrollViewAppsItem item = Instantiate(appItemPrefab, scrollRect.content);
        item.Init(ref app);
    }

    public void InitToggles(int count)
    {
        toggles = new Toggle[count];
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i] = Instantiate(togglePrefab, toggleParent);
        }
    }

    public void NextPage()
    {
        if (!isInteractable)
        {
            return;
        }
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        // The small offset puts the target just past the page boundary, so Update's floor lands on
        // the intended page; _SlideTo clamps the target into 0..1.
        SlideTo((currentPageIndex + 1) * ratePerPage + 0.001f);
    }
    public void PreviousPage()
    {
        if (!isInteractable)
        {
            return;
        }
        AudioPlayer.GetInstance().PlayAudio(this, audioClick);
        SlideTo((currentPageIndex - 1) * ratePerPage + 0.001f);
    }

    public void SlideTo(float targetPosition)
    {
        if (slideCoroutine != null)
        {
            // Stopping the running slide keeps two slides from pulling the position in different
            // directions.
            StopCoroutine(slideCoroutine);
        }
        slideCoroutine = _SlideTo(targetPosition);
        StartCoroutine(slideCoroutine);
    }
    IEnumerator _SlideTo(float targetPosition)
    {
        float timer = 0;
        float time = 0.5f;
        targetPosition = Mathf.Clamp01(targetPosition);
        float currentPosition = scrollRect.horizontalNormalizedPosition;
        while (timer < time)
        {
            timer += Time.deltaTime;
            // Mathf.Lerp clamps timer/time, so the last frame lands exactly on the target even
            // when timer passes 0.5 s.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(currentPosition, targetPosition, timer / time);
            yield return null;
        }
    }

    void SetToggleOn(int index)
    {
        for (int i = 0; i < toggles.Length; i++)
        {
            if (i == index)
            {
                toggles[i].isOn = true;
            }
            else if (toggles[i].isOn) //其他是on状态的则全部off
            {
                toggles[i].isOn = false;
            }
        }
    }

    void Update()
    {
        if (!isInteractable)
        {
            return;
        }
        float norPos = Mathf.Clamp01(scrollRect.horizontalNormalizedPosition);
        // The last page can hold fewer items, so it is chosen once the position is within half the
        // leftover items of the end. In the example above, that is from 0.875 up.
        if (norPos + (overflowItemNumber * ratePerItem / 2) >= 1)
        {
            currentPageIndex = toggles.Length - 1;
        }
        else
        {
            currentPageIndex = Mathf.Clamp((int)Mathf.Floor(norPos / ratePerPage), 0, toggles.Length - 1);
        }
        SetToggleOn(currentPageIndex);
    }
}
