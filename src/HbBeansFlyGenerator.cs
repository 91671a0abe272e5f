/*
 * Plays a burst of flying red-packet coins. Play starts a coroutine that activates ten pooled
 * objects at 0.1 second intervals, and Update glides every pooled object toward target. Each coin
 * that arrives is hidden and counted, and when the count reaches the pool size OnEnd fires.
 * Objects are reused rather than destroyed, and the pool list is created in Start, so Play must
 * not run before Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HbBeansFlyGenerator : MonoBehaviour
{
    [SerializeField]
    private GameObject hbPrefab;
    [SerializeField]
    private Transform target;

    private List<GameObject> hbPool;

    [SerializeField]
    private UnityEvent OnEnd;
    void Start()
    {
        hbPool = new List<GameObject>();
    }
    public void Play()
    {
        StartCoroutine(genObjects());
    }
    void Update()
    {
        if (visibleHbCount > 0)
        {
            for (int i = 0; i < hbPool.Count; i++)
            {
                var coin = hbPool[i].transform;

                // The Rigidbody2D is added with simulated off, so its velocity field only carries
                // SmoothDamp's state from one frame to the next.
                Vector3 velocity = hbPool[i].transform.GetComponent<Rigidbody2D>().velocity;
                hbPool[i].transform.position = Vector3.SmoothDamp(coin.position, target.position, ref velocity, 0.08f);
                hbPool[i].transform.GetComponent<Rigidbody2D>().velocity = velocity;
                // Only a coin still flying is counted when it lands; hidden coins wait at the target.
                if (hbPool[i].activeSelf && Vector2.Distance(coin.transform.position, target.position) < 0.1f)
                {
                    hbPool[i].SetActive(false);
                    endCount++;
                }

            }
            // Example: ten coins in the pool land one by one, endCount reaches 10 on the last one,
            // OnEnd fires once and the counter resets.
            if (endCount >= hbPool.Count)
            {
                OnEnd?.Invoke();
                endCount = 0;
            }
        }
    }

    int visibleHbCount
    {
        get
        {
            int result = 0;
            for(int i=0;i<hbPool.Count;i++)
            {
                if (hbPool[i].activeSelf)
                    result++;
            }
            return result;
        }
    }

    /// <summary>
    /// Returns the first inactive pooled object, or, when all are active, instantiates the prefab
    /// under this transform and adds it to the pool.
    /// </summary>
    GameObject getHbObject()
    {
        GameObject result = null;

        for (int i = 0; i < hbPool.Count; i++)
        {
            if (!hbPool[i].gameObject.activeSelf)
            {
                result = hbPool[i];
                break;
            }
        }
        if (result==null)
        {
            result = Instantiate(hbPrefab, transform);
            result.AddComponent<Rigidbody2D>().simulated = false;
            hbPool.Add(result);
        }
        return result;
    }

    IEnumerator genObjects()
    {
        int amount = 10;
        while (amount > 0)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject coin = getHbObject();
            // Every coin starts from the prefab's own transform position.
            coin.transform.position = hbPrefab.transform.position;
            coin.SetActive(true);
            amount--;
        }
        yield return 0;
    }

    int endCount;

}
