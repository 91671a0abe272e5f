/*
 * Builds one UnlockNewContentUI row for each reward in the level data under the given parent, and
 * activates each clone after instantiating it.
 */
using UnityEngine;
using Doozy.Engine.UI;
using Doozy.Engine;

public class PopupUnlockNewThings : MonoBehaviour {
	[SerializeField] UnlockNewContentUI m_prefab;
	[SerializeField] Transform parent;
    public void Initialize(LevelRwdItemData data) {
		for (int i = 0; i < data.LvRwdInfoList.Count; i++) {
			var contentUI = Instantiate (m_prefab, parent);
			contentUI.gameObject.SetActive (true);
			contentUI.Initialize (data.LvRwdInfoList[i]);
		}
    }
 }
