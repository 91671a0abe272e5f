/*
 * Runs the given enumerator as a coroutine on the owner and copies each yielded value into result,
 * so a caller that yields on coroutine can read the latest value afterwards.
 */
using System.Collections;
using UnityEngine;

public class CoroutineWithData {
    public Coroutine coroutine { get; private set; }
    public object result;
    IEnumerator target;
    public CoroutineWithData(MonoBehaviour owner, IEnumerator target) {
        this.target = target;
        this.coroutine = owner.StartCoroutine(Run());
    }
 
    IEnumerator Run() {
        while(target.MoveNext()) {
            result = target.Current;
            yield return result;
        }
    }
}
