/*
 * Fills one unlock row's background, icon, description and name from an IRewardInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using Doozy.Engine.UI;
using Doozy.Engine;

public class UnlockNewContentUI:MonoBehaviour{
	[SerializeField] Image bg, icon;
	[SerializeField] Text desc, _name;
	internal void Initialize(IRewardInfo info){
		bg.sprite = info.GetIconBg ();
		icon.sprite = info.GetIcon ();
		desc.text = info.GetDesc ();
        _name.text = (string)info.ShowName();
	}
}
