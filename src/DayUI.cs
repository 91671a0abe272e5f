/*
 * Drives one day tile of a sign-in grid. Init fills the tile from a SignIn.Day and wires the
 * tile's own Button so that only the chosen day forwards a click to SignInUI.OnClickGetSignInRwd.
 * The tile also listens to SignIn.OnSignIn and shakes its check mark when it is the chosen day.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DayUI : MonoBehaviour
{
    [SerializeField] Sprite signInSp;
    [SerializeField] Sprite normalSp;
    [SerializeField] Text title;
    [SerializeField] Text num;
    [SerializeField] Text dayN;
    [SerializeField] Image check;
    Button signInBtn;
    [SerializeField] SignInUI signInUI;
    [SerializeField] GameObject currentDay;
    Image grid;
    SignIn.Day info;

    private void Awake()
    {
        // The Image and the Button are taken from the tile's own GameObject, so both components
        // must sit on the same object as this script.
        grid = GetComponent<Image>();
        signInBtn = GetComponent<Button>();
    }
    // Start is called before the first frame update
    void Start()
    {
        // Subscribes in Start and unsubscribes in OnDestroy, so the handler stays bound to SignIn
        // for this tile's lifetime.
        SignIn.Instance.OnSignIn += signIn;
    }

    private void OnDestroy()
    {
        SignIn.Instance.OnSignIn -= signIn;
    }


    public void Init(SignIn.Day info)
    {
        this.info = info;
        num.text = string.Format("x{0}", info.GemRwd);
        check.gameObject.SetActive(info.signed);
        // Init always resets the tile to the normal sprite, so SetCanSignStyle has to be called
        // after Init for the sign-in look to show.
        this.grid.sprite = normalSp;
        if (info.choosed)
        {
            // Chosen and unchosen days each get one of two fixed label colours, with full alpha.
            dayN.color = new Color(160f / 255f, 106f / 255f, 70f / 255f, 1);
        }
        else
        {
            dayN.color = new Color(70f / 255f, 131f / 255f, 160f / 255f, 1);
        }
        currentDay.SetActive(info.choosed);
        // Clearing the listeners first stops repeated Init calls from stacking handlers. The
        // lambda keeps the info passed to this call.
        signInBtn.onClick.RemoveAllListeners();
        signInBtn.onClick.AddListener(() =>
        {
            if (info.choosed)
            {
                signInUI.OnClickGetSignInRwd();
            }
        });

    }


    public void SetCanSignStyle()
    {
        this.grid.sprite = signInSp;
    }

    public void Refesh()
    {

    }

    private void signIn()
    {
        // Every tile receives the event, so this check limits the shake to the chosen day.
        if (!info.choosed)
        {
            return;
        }
        check.transform.DOShakeScale(0.15f);
    }
}
