/*
 * Drives a tutorial highlight overlay through one shared instance that Awake publishes. Start
 * hides the overlay content, so FitOn has to be called after that to show it. FitOn polls every
 * 0.1 seconds for an object carrying the given tag, points the Unmask's fit target at that
 * object's RectTransform, and runs the caller's callback. It then starts a loop that copies the
 * Unmask's size and position onto the top mask at the end of every frame. Close hides the content
 * but leaves the coroutines running.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Coffee.UIExtensions;
using UnityEngine;
using Object = UnityEngine.Object;

public class TutFitOn : MonoBehaviour
{
    public static TutFitOn Instance;

    [SerializeField] private Unmask unmask;
    [SerializeField] private RectTransform topMask;

    private Transform childOne;
    /// <summary>
    /// Caches the first child transform on first use, so the overlay content must be child 0.
    /// </summary>
    GameObject Content
    {
        get
        {
            if (childOne==null)
            {
                childOne = transform.GetChild(0);
                return childOne.gameObject;
            }
            else
            {
                return childOne.gameObject;
            }
        }
    }


    public GameObject GetUnMaskObj()
    {
        return unmask.gameObject;
    }

    void Awake()
    {
        Instance = this;

    }
    void Start()
    {
        Content.SetActive(false);
    }

    public void FitOn(string targetName, Action onFitEnd)
    {
        Content.SetActive(true);
        // Stopping first cancels any earlier tag search and mask-follow loop, so only one of each
        // keeps running.
        StopAllCoroutines();
        StartCoroutine(fitOn(targetName, onFitEnd));
    }

    IEnumerator fitOn(string targetName ,Action onFitEnd)
    {
        GameObject targrt = null;
        while (true)
        {
            // If no object ever gets this tag, the loop keeps waiting and the callback never runs.
            targrt = GameObject.FindGameObjectWithTag(targetName);
            if (targrt!=null)
            {
                break;
            }
            yield return new WaitForSeconds(0.1f);
        }
        var target = targrt.GetComponent<RectTransform>();
        unmask.fitTarget = target;
        fitTopMask();
        // The callback runs as soon as the target is assigned, before the Unmask has reached it.
        onFitEnd?.Invoke();
        yield return new WaitUntil(() => unmask.transform.position == target.position);
    }

    void fitTopMask()
    {
        StartCoroutine(fit2Unmask());
    }

    IEnumerator fit2Unmask()
    {
        while (true)
        {
            // Runs after each frame's updates, and keeps running until StopAllCoroutines is called
            // from FitOn or another caller.
            yield return new WaitForEndOfFrame();
            var target = unmask.GetComponent<RectTransform>();
            topMask.sizeDelta = target.sizeDelta;
            topMask.position = target.position;
            topMask.localScale = Vector3.one;
        }
    }

    public void Close()
    {
        Content.SetActive(false);
    }

}
