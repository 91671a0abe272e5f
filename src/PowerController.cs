/*
 * Spawns, updates and recycles the pickups that fall from enemies: powers, coins and red packages.
 * Each one is taken from ObjectPoolMgr near a given point and initialised with a direction
 * pointing outward from that point, then tracked in a list. UpdatePowers must be called each
 * frame. It advances every pickup and the red-package cooldown, recycles the pickups whose update
 * returns false, and credits the player for each coin that finishes. ClearAll returns everything
 * to the pool.
 */
using UnityEngine;
using System.Collections.Generic;


public class PowerController : MonoBehaviour 
{
	public static PowerController Instance;
	[HideInInspector]
	public List<Power> activePowers = new List<Power>();
	[HideInInspector]
	public List<Coin> activeCoins = new List<Coin>();
	[HideInInspector]
	public List<RedPackage> activeRedPackages = new List<RedPackage>();
	/// <summary>
	/// This cooldown grows in UpdatePowers and is reset only when CheckRedPackage spawns a package.
	/// </summary>
	private float redpackageTimer;
	void Awake()
	{
		// The first instance to wake becomes the shared Instance; later ones leave it unchanged.
		if (Instance == null) 
		{
			Instance = this;
		}
	}

	void Start () 
	{

	}
	public void CheckRedPackage(Vector2 _p)
	{
		// Spawns a package only after at least GetHitRedPackageDeltaTime seconds of updates have
		// passed since the last one, so repeated hits inside that window produce nothing.
		if (redpackageTimer >= FormulaVariable.instance.GetHitRedPackageDeltaTime) 
		{
			AddRedPackage (_p);
			redpackageTimer = 0;
		}
	}

	public void AddRedPackage(Vector2 _p)
	{
		int coinAmount = XSSdkCallback.Instance.getWoodReward ();
		// The spawn point is offset by up to 0.3 units from the hit, and the pickup's direction
		// points from the hit toward that offset.
		Vector2 startPos = Helper.InsideUnitCircle () * 0.3f + _p;
		GameObject redPackageObject = ObjectPoolMgr.Instance.Alloc("RedPackage", startPos, Quaternion.identity);
		// Red packages are parented to the game UI with scale reset to one, while coins and powers
		// go under the enemy container.
		redPackageObject.transform.SetParent (GameUI.Instance.transform);
		redPackageObject.transform.localScale = Vector3.one;

		Vector2 dir = (startPos - _p).normalized;

		RedPackage ro = redPackageObject.GetComponent<RedPackage>();
		ro.Init(coinAmount, startPos, dir);
		activeRedPackages.Add(ro);
	}

	public void AddCoin(Vector2 _p)
	{
		
		Vector2 startPos = Helper.InsideUnitCircle () * 0.5f + _p;
        GameObject coinObject = ObjectPoolMgr.Instance.Alloc("Coin",startPos, Quaternion.identity);
        coinObject.transform.SetParent (EnemyController.Instance.transform);

		Vector2 dir = (startPos - _p).normalized;

		Coin co = coinObject.GetComponent<Coin>();
		co.Init(startPos, dir);
		activeCoins.Add(co);
	}

	public void AddPower(Vector2 p)
	{
		// Powers do not drop before game level 3.
		if (GameController.Instance.level < 3) 
		{
			return;
		}

		Vector2 startPos = Helper.InsideUnitCircle () * 0.5f + p;
		float angle = Helper.RandomRange (0f, 360f);
		GameObject powerObject = ObjectPoolMgr.Instance.Alloc("Power",startPos, Quaternion.AngleAxis(angle, Vector3.back));
		powerObject.transform.SetParent (EnemyController.Instance.transform);
		Vector2 dir = (startPos - p).normalized;

		Power po = powerObject.GetComponent<Power>();
		po.Init(startPos, dir);
		activePowers.Add(po);
	}

	public void UpdatePowers(float deltaTime)
	{
		float dt = deltaTime;
		redpackageTimer += dt;
		// j is the cached count. When an item is removed, both i and j are decremented, so the
		// element that shifts into slot i is still updated in the same pass.
		for (int i = 0, j = activePowers.Count; i < j; i++)
		{
			if (!activePowers[i].UpdatePower(dt))
			{
				KillPower(activePowers[i], i);
				i--;
				j--;
			}
		}
		for (int i = 0, j = activeCoins.Count; i < j; i++)
		{
			if (!activeCoins[i].UpdatePower(dt))
			{
				KillCoin(activeCoins[i], i);
				i--;
				j--;
				// A coin whose update returns false is recycled and counts as one coin collected
				// for the player.
				PlayerController.Instance.AddCoin ();
			}
		}
		for (int i = 0, j = activeRedPackages.Count; i < j; i++)
		{
			if (!activeRedPackages[i].UpdatePower(dt))
			{
				KillRedPackage(activeRedPackages[i], i);
				i--;
				j--;
			}
		}
	}

	public void KillRedPackage(RedPackage _redpackage, int _listIndex)
	{
		ObjectPoolMgr.Instance.Recycle (_redpackage.gameObject);
		activeRedPackages.RemoveAt(_listIndex);
	}

	public void KillCoin(Coin _coin, int _listIndex)
	{
        ObjectPoolMgr.Instance.Recycle(_coin.gameObject);
        activeCoins.RemoveAt(_listIndex);
	}
	public void KillPower(Power _power, int _listIndex)
	{
		ObjectPoolMgr.Instance.Recycle (_power.gameObject);
		activePowers.RemoveAt(_listIndex);
	}

	public void ClearAll()
	{
		
		// Every pooled object is recycled first, and the lists are cleared afterwards in one step,
		// so no index shifting occurs during the loop.
		for (int i = activePowers.Count - 1; i > -1; i--)
		{
            ObjectPoolMgr.Instance.Recycle(activePowers[i].gameObject);
		}
		for (int i = activeCoins.Count - 1; i > -1; i--)
		{
            ObjectPoolMgr.Instance.Recycle(activeCoins[i].gameObject);
		}
		for (int i = activeRedPackages.Count - 1; i > -1; i--)
		{
            ObjectPoolMgr.Instance.Recycle(activeRedPackages[i].gameObject);
		}
		activeRedPackages.Clear ();
		activePowers.Clear();
		activeCoins.Clear();
	}
}
