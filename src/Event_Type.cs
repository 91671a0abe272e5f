/// <summary>
/// Events sent through GameEventCenter.
/// </summary>
public enum Event_Type
{
    GetHbFinish,
    HbBeanChange,
    WithDrawRedDotShow,
    RefreshWithDrawPage,
    BindWxSuccess,
    ChangeZxItem
}
