// Stand-in for I2 Localization (I2.Loc LocalizationManager, LocalizedString, Localize) reading Resources/I2Terms.json.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string current;

        static void Load()
        {
            if (terms != null) return;
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            var path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Terms.json");
            if (!File.Exists(path))
            {
                Debug.LogWarning("I2: no terms file " + path);
                return;
            }
            using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (var l in doc.RootElement.GetProperty("languages").EnumerateArray()) languages.Add(l.GetString());
                foreach (var t in doc.RootElement.GetProperty("terms").EnumerateObject())
                {
                    var list = new List<string>();
                    foreach (var s in t.Value.EnumerateArray()) list.Add(s.GetString());
                    terms[t.Name] = list.ToArray();
                }
            }
            current = languages.Count > 0 ? languages[0] : string.Empty;
        }

        // Setting a language the terms file has switches every translation, live Localize components included.
        public static string CurrentLanguage
        {
            get { Load(); return current; }
            set
            {
                Load();
                if (!HasLanguage(value) || value == current) return;
                current = value;
                foreach (var l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize();
            }
        }

        public static bool HasLanguage(string language)
        {
            Load();
            return language != null && languages.Contains(language);
        }

        /// <summary>
        /// SkipDisabled is ignored, and every language in the terms file is returned; in I2,
        /// passing true leaves out languages that have been disabled.
        /// </summary>
        public static List<string> GetAllLanguages(bool SkipDisabled = true)
        {
            Load();
            return new List<string>(languages);
        }

        // The device's language by English name; "Chinese" for any zh culture, English when the system has none.
        public static string GetCurrentDeviceLanguage(bool force = false)
        {
            var culture = CultureInfo.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName == "zh") return "Chinese";
            if (culture.Equals(CultureInfo.InvariantCulture) || culture.TwoLetterISOLanguageName == "iv") return "English";
            while (!culture.IsNeutralCulture && !culture.Parent.Equals(CultureInfo.InvariantCulture)) culture = culture.Parent;
            return culture.EnglishName;
        }

        // Translation in the current language; a term the file lacks comes back as the term itself.
        public static string GetTranslation(string Term)
        {
            Load();
            if (string.IsNullOrEmpty(Term)) return Term;
            int i = languages.IndexOf(current);
            if (terms.TryGetValue(Term, out var t) && i >= 0 && i < t.Length && !string.IsNullOrEmpty(t[i])) return t[i];
            return Term;
        }

        public static string GetTermTranslation(string Term)
        {
            return GetTranslation(Term);
        }
    }

    [Serializable]
    public struct LocalizedString
    {
        public string mTerm;

        public static implicit operator string(LocalizedString s) { return s.ToString(); }

        public override string ToString() { return LocalizationManager.GetTranslation(mTerm); }
    }

    // Puts its term's translation into the Text on its object, now and whenever the language changes.
    public class Localize : MonoBehaviour
    {
        public string mTerm;

        void OnEnable() { OnLocalize(); }

        public void SetTerm(string primary)
        {
            mTerm = primary;
            OnLocalize();
        }

        public void OnLocalize()
        {
            var text = GetComponent<Text>();
            if (text != null && !string.IsNullOrEmpty(mTerm)) text.text = LocalizationManager.GetTranslation(mTerm);
        }
    }
}
