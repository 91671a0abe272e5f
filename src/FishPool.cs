/*
 * Runs the fish pool mini-game. Once the game loop has started, it spawns every unlocked fish type
 * up to its saved count and cap. While shown, it calls each fish's UpdateMove every frame, keeps
 * three random targets that fish read through GetTarget, and lets a touch within one unit make
 * fish drop coins. Show(true) works out how many coins piled up since the last visit, caps them
 * and splits them across the fish. Each collected coin pays a value derived from the player's
 * highest aircraft level.
 */
using Keiwando.BigInteger;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using UnityEngine;

public class FishPool : MonoBehaviour
{
    public static FishPool Instance;

    [HideInInspector]
    public Vector2[] moveTargets = new Vector2[3];

    /// <summary>
    /// Every spawned fish is added here and none is removed by this class; coin splitting and touch
    /// checks walk this list.
    /// </summary>
    public List<Animal> FishList = new List<Animal>();

    public Transform Trail;

    /// <summary>
    /// Gates Update, and Show sets it, so fish stand still and touches are ignored while the pool
    /// is hidden.
    /// </summary>
    public bool isMove = false;

    [SerializeField]
    private Transform parent;

    /// <summary>
    /// Payout per collected coin. It is zero until the first Show(true), so AddCoin before then
    /// adds nothing.
    /// </summary>
    private BigInteger coinValue = new BigInteger(0);
    private float moveTimer;

    private bool isTouch = false;
    private Vector2 touchPoint;

    private AudioSource audioSource;
    private void Awake()
    {
        Instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    IEnumerator Start()
    {
        yield return new WaitUntil(() =>
        {
            return GameLoops.Instance.isStarted;
        });
        LoadFish();
        for (int i = 0; i < 3; i++)
        {
            moveTargets[i] = randomPosition();
        }
        // The first retarget comes after 0.5 s. ChangeMoveTarget then resets the timer to 0.1 s,
        // so later retargets come every tenth of a second while the pool moves.
        moveTimer = 0.5f;
    }

    void Update()
    {
        if (!isMove)
            return;

        // touchPoint is kept between frames, so with no finger down the trail stays at the last
        // touched spot but no coins drop.
        isTouch = false;
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            touchPoint = Camera.main.ScreenToWorldPoint(touch.position);
            isTouch = true;
        }

        Trail.localPosition = touchPoint;

        moveTimer -= Time.deltaTime;
        if (moveTimer <= 0f)
        {
            ChangeMoveTarget();
        }

        for (int i = 0; i < FishList.Count; i++)
        {
            FishList[i].UpdateMove(Time.deltaTime);

            if (isTouch)
            {
                // This is checked on every frame the finger is down, so a fish under a held finger
                // is asked to DropCoin on each of those frames.
                if (Vector2.Distance(FishList[i].position, touchPoint) < 1f)
                {
                    FishList[i].DropCoin();
                }
            }
        }
    }

    public void PlayCoin()
    {
        audioSource.Play();
    }

    public void ChangeMoveTarget()
    {
        moveTimer = 0.1f;
        for (int i = 0; i < moveTargets.Length; i++)
        {
            moveTargets[i] = randomPosition();
        }
    }

    public Vector2 GetTarget(int _index)
    {
        return moveTargets[_index];
    }

    /// <summary>
    /// Averages the positions of other fish sharing _index, or gives _p when none is in range.
    /// _range is compared with the squared distance, so pass a squared radius.
    /// </summary>
    public Vector2 GetPositionAnimals(Animal _animal, int _index, Vector2 _p, float _range)
    {
        Vector2 v = Vector2.zero;
        int count = 0;
        for (int i = 0; i < FishList.Count; i++)
        {
            if (_animal != FishList[i] && FishList[i].Index == _index)
            {
                if ((FishList[i].position - _p).sqrMagnitude < _range)
                {
                    count++;
                    v += FishList[i].position;
                }
            }
        }
        v = count > 0 ? v / count : _p;
        return v;
    }

    public void LoadFish()
    {
        // Walks every FishType value and skips locked types; an unlocked type spawns its saved
        // count clipped to MaxCount, e.g. saved 7 with MaxCount 5 spawns 5.
        FishType[] fishArray = Enumerable.Cast<FishType>(System.Enum.GetValues(typeof(FishType))).ToArray<FishType>();
        int len = fishArray.Length;
        for (int i = 0; i < len; i++)
        {
            FishType fishType = fishArray[i];
            BenefitFish fish = BenefitFishSet.instance.GetFish(fishType);
            if (!fish.IsLocked())
            {
                int maxcount = fish.MaxCount;
                int currentCount = SaveData.GetFishCount(fishType);
                if (currentCount > maxcount)
                {
                    currentCount = maxcount;
                }

                genFinsh(fishType, currentCount);
            }
        }
    }

    void genFinsh(FishType fishType, int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each fish starts at its own random point under parent.
            GameObject fish = Instantiate(BenefitFishSet.instance.GetFish(fishType).FishPrefab, randomPosition(), Quaternion.identity, parent);
            FishList.Add(fish.GetComponent<Animal>());
        }
    }

    public Vector3 randomPosition()
    {
        // x spans -5 to 5 and y spans -1 to 7 in world units, with z fixed at 1.
        float x = Helper.RandomRange(-5f, 5f);
        float y = Helper.RandomRange(-1f, 7f);
        float z = 1;
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Unlike LoadFish, this does not clip the count to the type's MaxCount.
    /// </summary>
    public void AddFish(FishType fishType, int count)
    {
        genFinsh(fishType, count);
    }

    public void Show(bool _show)
    {
        if (_show)
        {
            // The payout is the original coin price of the reward craft level tied to the player's
            // highest aircraft level, scaled by PoolCoinMultipiler.
            int rewardLevel = AirCraftSet.instance.GetInfo(SaveData.PlayerData.CurPlayerMaxLevel).RewardCraftLevel;
            coinValue = AirCraftSet.instance.GetInfo(rewardLevel).OriginalPriceCoin;
            coinValue = Keiwando.BigInteger.BigInteger.MultiplierBigIntByFloat(coinValue,
                FormulaVariable.instance.PoolCoinMultipiler);

            int count = FishList.Count;
            // With no stored timestamp, the pool starts with one coin per fish.
            if (SaveData.LastPoolSpawnCoinTimeStamp == string.Empty)
            {
                SaveData.PoolCoinAmount = FishList.Count;
            }
            else
            {
                System.TimeSpan timespan = TimeValidator.Instance.GetRealTime() - System.Convert.ToDateTime(SaveData.LastPoolSpawnCoinTimeStamp, CultureInfo.InvariantCulture);

                // Only whole intervals count, and each yields one coin per fish: 185 s away with a
                // 60 s interval and 4 fish gives floor(3.08) = 3, times 4 = 12 coins.
                int offlineAmount = Mathf.FloorToInt((float)(timespan.TotalSeconds / FormulaVariable.instance.PoolSpawnCoinInterval))
                                    * FishList.Count;
                if (offlineAmount > 0)
                {
                    SaveData.PoolCoinAmount += offlineAmount;
                }
            }

            // The timestamp is reset to now on each Show(true), so the unfinished part of an
            // interval (25 s in the example above) is dropped.
            SaveData.LastPoolSpawnCoinTimeStamp = TimeValidator.Instance.GetRealTime().ToString(CultureInfo.InvariantCulture);
            //限止最大值
            if (SaveData.PoolCoinAmount > count * FormulaVariable.instance.PoolCoinMax)
            {
                // E.g. 4 fish with PoolCoinMax 10 are held at 40 coins.
                SaveData.PoolCoinAmount = count * FormulaVariable.instance.PoolCoinMax;
            }

            int currentAmount = SaveData.PoolCoinAmount;
            if (count > 0)
            {
                // Coins are split evenly and the remainder goes to the first fish, so 14 coins
                // over 4 fish gives 5, 3, 3, 3. With no fish, nothing is assigned, but the stored
                // amount stays.
                int qAmount = currentAmount / count;
                int rAmount = currentAmount % count;

                for (int i = 0; i < count; i++)
                {
                    if (i == 0)
                    {
                        FishList[i].SetCoinCount(qAmount + rAmount);
                    }
                    else
                    {
                        FishList[i].SetCoinCount(qAmount);
                    }
                }
            }

            // The touch hint appears only when some coins are waiting.
            FishUI.Instance.ShowTouchTips(currentAmount > 0);
        }

        // Show(false) only stops movement; the stored amount and timestamp are left unchanged.
        isMove = _show;
    }

    public void AddCoin(Vector2 _position)
    {
        // The popup text is the payout formatted by Helper.GetNumForUI, with a plus sign in front.
        FishUI.Instance.ShowCoin(_position, "+" + Helper.GetNumForUI(coinValue));
        // Each coin adds coinValue as computed at the most recent Show(true).
        SaveData.PlayerData.CoinBigInteger += coinValue;
    }
}
