/*
 * Tip popup: setMessage fills the text label and hide destroys the whole popup object.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpTipsUI : MonoBehaviour
{
    [SerializeField] private GameObject text;
    [SerializeField] private Text content;
    internal void setMessage(string message)
    {
        content.text = message;
    }

    public void hide() {
        Destroy(this.gameObject);
    }
}
