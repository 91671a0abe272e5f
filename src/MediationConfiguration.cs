/*
 * A ScriptableObject asset holding the string IDs, channels and session values for mediation,
 * slots and positions. CreateAssetMenu lets one be created from the editor's Create menu, and
 * Mediation.GetProjectConfig loads it from a Resources path.
 */
using UnityEngine;

[CreateAssetMenu(menuName ="Create Config/MediationConfig")]
public class MediationConfiguration : ScriptableObject
{
    public string KA_ID = "";
    public string KA_CHANNEL = "";
    public string Slot_ID_Interstitial_1 = "";
    public string Slot_ID_Interstitial_2 = "";
    public string Slot_ID_Interstitial_3 = "";
    public string Slot_ID_Splash = "";
    public string Slot_ID_RewardVideo = "";
    public string Slot_ID_Banner = "";
    public string Mediation_App_Id = "";
    public string Mediation_Session_Id = "";
    public string Pay_App_Id = "";
    public string Pay_Session_Id = "";
    public string Position_ID_Interstitial = "";
    public string Position_ID_Splash = "";
    public string Position_ID_RewardVideo = "";
    public string Position_ID_Banner = "";
    public string TD_AppID = "";
    public string TD_Channel = "";
}
