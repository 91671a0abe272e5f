/*
 * Caches the Animator and the hash for "open", then calls Open from a coroutine one second after
 * Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BoxAnima : MonoBehaviour
{
    Animator m_animator;

    int open = Animator.StringToHash("open");

    void Awake()
    {
        m_animator = GetComponent<Animator>();
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(1);

        Open();
    }

    void Open()
    {
    }
}
