/*
 * One reward icon in a level reward cell. SetUI shows the background, the name text and an
 * optional icon, and a click opens a description bubble. The static CurBubble keeps only one
 * bubble open across all icons.
 */
using UnityEngine;
using UnityEngine.UI;


public class LeveLRwdIcon : MonoBehaviour
{

    static GameObject CurBubble;

    [SerializeField] Text desc;

    [SerializeField] Image iconBg;

    [SerializeField] Image icon;

    [SerializeField] Button btn ;

    public void SetUI(Sprite bg,Sprite icon, string name , string _desc)
    {
        iconBg.sprite = bg;
        desc.text = name;
        if ( icon == null )
        {
            // A null icon is drawn clear rather than hidden, so the layout does not shift.
            this.icon.color = Color.clear;
        }
        else 
        {
            this.icon.color = Color.white;
            this.icon.sprite = icon;
        }
        // Cleared first because pooled icons get SetUI again for other rewards.
        btn.onClick.RemoveAllListeners();
        btn.onClick.AddListener(()=>{
            OnClickIcon(_desc);
        });
        
    }

    public void OnClickIcon(string desc)
    {
        if ( CurBubble != null )
        {
            DestroyImmediate(CurBubble);
        }
        CurBubble = PopUp.ShowBubble(desc, transform, transform.position);
    }
}
