using UnityEngine;

/// <summary>
/// 金币: after scattering it always flies to the player; PowerController pays it out when done.
/// </summary>
public class Coin : Power
{
    protected override bool CanCollect()
    {
        return true;
    }

    protected override void OnCollected()
    {
    }
}
