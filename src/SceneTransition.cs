using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Covers the screen while the scene changes. Show covers it, loads the scene if one is named,
/// then runs the callback; Hide uncovers it.
/// </summary>
public class SceneTransition : Singleton<SceneTransition>
{
    [SerializeField] float duration = 0.3f;

    private CanvasGroup mask;

    void Awake()
    {
        mask = GetComponent<CanvasGroup>();
        if (mask == null)
        {
            mask = gameObject.AddComponent<CanvasGroup>();
        }
        SetCovered(false);
    }

    public void Show(Action _onCovered, string _sceneName)
    {
        StartCoroutine(cover(_onCovered, _sceneName));
    }

    public void Hide()
    {
        SetCovered(false);
    }

    public void TransformTo(string _sceneName)
    {
        Show(null, _sceneName);
    }

    IEnumerator cover(Action _onCovered, string _sceneName)
    {
        SetCovered(true);
        yield return new WaitForSecondsRealtime(duration);
        if (!string.IsNullOrEmpty(_sceneName))
        {
            SceneManager.LoadScene(_sceneName);
        }
        _onCovered?.Invoke();
    }

    private void SetCovered(bool _covered)
    {
        mask.alpha = _covered ? 1 : 0;
        mask.blocksRaycasts = _covered;
    }
}
