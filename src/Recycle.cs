/*
 * Plays a recycle highlight while a collider is inside the trigger, setting the animator's paired
 * active and deactive bools opposite each other; entering is ignored while a tutorial shows.
 */
using UnityEngine;

public class Recycle : MonoBehaviour
{
    [SerializeField] private Animator m_anima;
    public void PlayAnima() {

        m_anima.SetBool("active",true);
        m_anima.SetBool("deactive",false);
    }

    public void StopAnima() {
        m_anima.SetBool("active", false);
        m_anima.SetBool("deactive", true);
    }

  

    private void OnTriggerEnter(Collider other)
    {

        if (Tutorials.ShowingTutorial) {
            return;
        }
        PlayAnima();
    }

    private void OnTriggerExit(Collider other)
    {
        StopAnima();
    }

}
