// Stand-in for Nice Vibrations (Balrog.NiceVibrations): there is no vibration motor here, so a haptic does nothing.
namespace Balrog.NiceVibrations
{
    public enum HapticTypes { LightImpact }

    public static class VibrationManager
    {
        public static void Haptic(HapticTypes type)
        {
        }
    }
}
