using UnityEngine;
using UnityEngine.UI;

public class BOSSUI : MonoBehaviour
{
    public Slider health;

    // Start is called before the first frame update
    void Start() {
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }


    void Update()
    {
        // Health is read only while a boss exists. Otherwise the slider keeps its last value.
        if(EnemyController.Instance.BossCount()>0)
         health.value = EnemyController.Instance.GetBossHealth();
    }
}
