using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uses the PrivilegeItemUI behaviour unchanged.
/// </summary>
public class InCreaseEarnItemUI : PrivilegeItemUI {
}
