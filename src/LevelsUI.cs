/*
 * Shows the player's current level and the three after it in four slots, each taking an icon, a
 * label and, except the first, a color picked from the level's remainder modulo 5.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelsUI : MonoBehaviour
{
    public Text
        level_1,
        level_2,
        level_3,
        level_4;
    public Image
        level_icon_1,
        level_icon_2,
        level_icon_3,
        level_icon_4;
    public Sprite
        icon_normal,
        icon_wave,
        icon_boss;
    void Start()
    {
        // Example: level 8 fills the slots with 8 (wave icon), 9, BOSS for 10, and 11; the first
        // slot's text color stays as set in the scene.
        int _level = SaveData.PlayerData.CurPlayingLevel;
        level_1.text = GetString(_level);

        level_icon_1.sprite = GetSprite(_level);

        _level++;
        level_icon_2.sprite = GetSprite(_level);
        level_2.text = GetString(_level);
        level_2.color = GetColor(_level);

        _level++;
        level_icon_3.sprite = GetSprite(_level);
        level_3.text = GetString(_level);
        level_3.color = GetColor(_level);

        _level++;
        level_icon_4.sprite = GetSprite(_level);
        level_4.text = GetString(_level);
        level_4.color = GetColor(_level);
    }

    private Sprite GetSprite(int _level)
    {
        // Remainder 0 (every fifth level) means boss, remainder 3 means wave, anything else
        // normal.
        if (_level % 5 == 0) return icon_boss;
        else if (_level % 5 == 3) return icon_wave;
        return icon_normal;
    }
    private string GetString(int _level)
    {
        // Only multiples of 5 get a word label; wave levels still show their number.
        if (_level % 5 == 0)
            return "BOSS";
        else if (_level % 5 == 3)
            return _level.ToString();
        return _level.ToString();
    }
    private Color GetColor(int _level)
    {
        // Boss levels are tinted red, every other level cyan.
        if (_level % 5 == 0)
            return new Color(1f, 0.2627451f, 0.3098039f);
        return new Color(0f, 0.9411765f, 1.0f);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
