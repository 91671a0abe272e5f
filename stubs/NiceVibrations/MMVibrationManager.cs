// Stand-in for Nice Vibrations (MoreMountains.NiceVibrations): there is no vibration motor here, so a haptic does nothing.
namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class MMVibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
        }
    }
}
