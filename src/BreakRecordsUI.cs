/*
 * Fills in the break-records popup and wires its two buttons. Init puts the level into the
 * localized title. The first button asks for a reward video and hides the popup only after the
 * video is finished. The second button hides the popup at once.
 */
using UnityEngine;
using UnityEngine.UI;
using Doozy.Engine.UI;
using Doozy.Engine;
using Doozy.Engine.Progress;

public class BreakRecordsUI : MonoBehaviour
{
    [SerializeField]
    Text title;
    [SerializeField]
    UIPopup pop_up;

    public void Init(int lv)
    {
        var str = I2.Loc.LocalizationManager.GetTermTranslation("label_breakRecords");
        title.text = string.Format(str, lv);

        pop_up.Data.SetButtonsCallbacks(() =>
        {
            EventPush.PushEvent("AD_BreakRecords");
            // When no video is ready, the player is told so and the popup stays open.
            if (Mediation.IsRewardVideoVisible())
            {
                Mediation.ShowRewardVideo(new RewardVideoComplete(adFinish =>
                {
                    if (adFinish) {
						// A finished video triples the stored drop amount; each further successful
						// video multiplies it by three again.
						SaveData.BreakRecordsRewardDropAmount *= 3;
                        pop_up.Hide(false);
                    }
                }));
            }
            else
            {
                PopUp.PopADNotPrepared();
            }

        },()=>{
			pop_up.Hide(false);
		});
    }

}
