/*
 * A PrivilegeItemUI subclass with no added members, so it behaves exactly like its base.
 */
using UnityEngine;

public class DiscountItemUI : PrivilegeItemUI {
}
