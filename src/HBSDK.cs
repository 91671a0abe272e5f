/*
 * Declares static reward-ad entry points whose bodies hold no statements, plus public delegate
 * fields, one per message type: beansAdd, redpacket_got, withdraw, withdraw_record, wxbind and
 * General.
 */
using UnityEngine;
using System;

public class HBSDK 
{
    public static void ShowRewardAd(string ad_id, Action rewardVideoFinished)
    {
    }

    public static void LoadRewardAd()
    {
    }

    public System.Action<beansAdd> beans_add_sync_CallBack;
    public System.Action<redpacket_got> redPacket_got_CallBack;
    public System.Action<withdraw> withdraw_CallBack;
    public System.Action<withdraw_record> withdraw_record_CallBack;
    public System.Action<wxbind> wxbind_CallBack;
    public System.Action<General> generalMsg_CallBack;


}
