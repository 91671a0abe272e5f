using UnityEngine;

/// <summary>
/// Fake ad used when GameDontDestroy.ShowFakeAD is set: shows the ad panel (Ad) with its
/// countdown; closing it reports whether the ad was watched to the end.
/// </summary>
public class PseduoAd : Singleton<PseduoAd>
{
    public enum AdType
    {
        Interstitial,
        RewardAd
    }

    [SerializeField] float rewardAdLength = 5f;
    [SerializeField] float interstitialLength = 3f;

    public void PlayAd(AdType _type, RewardVideoComplete _callback)
    {
        Ad ad = Instantiate(Resources.Load<Ad>("PopUp/PseduoAd"));
        ad.countDown = _type == AdType.RewardAd ? rewardAdLength : interstitialLength;
        ad.setCallBack(finished =>
        {
            Destroy(ad.gameObject);
            _callback?.Invoke(finished);
        });
    }
}
