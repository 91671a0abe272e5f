/*
 * Cycles the active localization language every three seconds, starting three seconds after Start;
 * test schedules itself again through Invoke, so the loop has no end condition.
 */
using UnityEngine;

namespace I2.Loc
{
    public class ToggleLanguage : MonoBehaviour
    {
        // Start is called before the first frame update
        void Start()
        {
            Invoke("test", 3f);
        }

        void test()
        {
            var languages = LocalizationManager.GetAllLanguages(true);
            var index = languages.IndexOf(LocalizationManager.CurrentLanguage);
            if (index < 0)
                index = 0;
            else
            {
                // Wraps from the last language back to the first; a current language missing from
                // the list (index -1) restarts at 0.
                index = (index + 1) % languages.Count;
            }
            LocalizationManager.CurrentLanguage = languages[index];

            Invoke("test", 3f);
        }
    }
}
