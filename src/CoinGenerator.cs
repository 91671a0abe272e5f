/*
 * Plays a reward flight: coin (20) or gem (10) objects spawn one at a time at originPos and each
 * flies to target[index]. Update polls each object's HasMovedTarget flag and removes finished ones
 * with a sound. When none remain, EndFlying runs the collected finish callbacks once, refreshes
 * the coin and gem labels, then runs the close callbacks. Init adds its callbacks with +=, so
 * repeated calls stack them until EndFlying clears them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


public class CoinGenerator : MonoBehaviour
{
    [SerializeField] private Text coinText;

    [SerializeField] private Text gemText;

    [SerializeField] private AudioClip[] dings;
    private AudioSource audioSource;

    public Transform originPos;

    public Transform[] target;
    private const int CoinNum = 20;
    private const int GemNum = 10;
    public float intervalTime = 0.1f;
    public CoinRwd coinRWDPref;
    public CoinRwd gemRWDPref;


    private List<CoinRwd> flyRwds = new List<CoinRwd>();

    /// <summary>
    /// 飞行动画结束，才执行领取方法
    /// </summary>
    public UnityAction endFlyingAnima;
    private UnityAction closePop;
    private readonly float closePopInterval = .5f;

    private void Start()
    {
        if (audioSource == null)
        {
            audioSource = GetComponent<AudioSource>();
        }

        refresh();
    }

    private void Generate(int index)
    {
        // Index 0 means coins; any other index means gems. The index also selects the target and
        // the sound clip.
        if (index == 0)
        {
            StartCoroutine(generate(index, CoinNum, coinRWDPref));
        }
        else
        {
            StartCoroutine(generate(index, GemNum, gemRWDPref));
        }
    }

    private System.Collections.IEnumerator generate(int index,
        int amount,
        CoinRwd prefab)
    {
        int count = amount;

        // The wait comes before each spawn, so the first object appears after intervalTime.
        // count-- > 0 runs exactly amount times.
        while (count-- > 0)
        {
            yield return new WaitForSeconds(intervalTime);

            CoinRwd go = null;

            go = Instantiate(prefab, originPos);

            go.StartMove(index, target[index].transform);
            go.gameObject.SetActive(true);

            flyRwds.Add(go);
        }
    }


    internal void Init(int coin, int gem, UnityAction animaFinished, UnityAction closePop)
    {
        if (coin > 0)
        {
            Generate(0);
        }

        if (gem > 0)
        {
            Generate(1);
        }

        // With nothing to fly, the finish callback runs at once and is nulled so it is not stored.
        // closePop is still stored and runs only after some later flight ends.
        if (coin == 0 && gem == 0)
        {
            if (animaFinished != null)
            {
                animaFinished();
            }

            animaFinished = null;
        }

        endFlyingAnima += animaFinished;
        this.closePop += closePop;
    }

    private  void Remove(int type, int index)
    {
        // The object's type selects the clip from dings, so dings needs an entry for each type
        // used.
        audioSource.PlayOneShot(dings[type]);
        flyRwds.RemoveAt(index);

        // An empty list starts EndFlying, which waits one frame and then closePopInterval seconds.
        if (flyRwds.Count == 0)
        {
            StartCoroutine(EndFlying());
        }
    }

    System.Collections.IEnumerator EndFlying()
    {
        yield return 0;

        yield return new WaitForSeconds(closePopInterval);

        // The labels refresh only when a finish callback was present.
        if (endFlyingAnima != null)
        {
            endFlyingAnima();

            refresh();

            endFlyingAnima = null;
        }
        
        closePop?.Invoke();
        closePop = null;

    }

    private void Update()
    {
        // Pressing G or K starts a coin or gem flight with no callbacks.
        if (Input.GetKeyDown(KeyCode.G))
        {
            Generate(0);
        }

        if (Input.GetKeyDown(KeyCode.K))
        {
            Generate(1);
        }

        var flyAmount = flyRwds.Count;
        for (int i = 0; i < flyAmount; i++)
        {
            var _reward = flyRwds[i];

            if (_reward.HasMovedTarget)
            {
                // RemoveAt shifts later items down, so both the bound and i are decremented to
                // re-read the same slot. For example, removing item 2 of 5 moves old item 3 into
                // slot 2, the bound drops to 4, and the loop visits slot 2 again.
                Remove(_reward.Type, i);

                flyAmount--;
                i--;
            }
        }
    }
    
    private void refresh()
    {
        coinText.text = Helper.GetNumForUI(SaveData.PlayerData.CoinBigInteger);
        gemText.text = SaveData.PlayerData.GEMS.ToString();
    }
}
