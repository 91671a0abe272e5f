using UnityEngine;
using UnityEngine.UI;

public class AirCraftHouseItemUI : MonoBehaviour
{

    [SerializeField] private GameObject lockImage = null;
    [SerializeField] private Text level = null;
    [SerializeField] private Image icon = null;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init(AirCraftInfo _info)
    {
        // Unlock state is looked up by the craft's level, converted to a string key.
        lockImage.SetActive(!SaveData.IsUnlocked(_info.Level.ToString()));
        level.text = string.Format( "{0}",_info.Level);
        icon.sprite = _info.Icon;
    }
}
