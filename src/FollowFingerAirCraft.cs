/*
 * Holds an aircraft icon image and a level text for other code to fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowFingerAirCraft : MonoBehaviour
{
    public Image image;
    public Text Level;
}
