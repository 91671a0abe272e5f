// Stand-in for the Debuger logging helper: its switch that gates Debuger's own logging (src only sets it).
public static class Debuger
{
    public static bool EnableLog;
}
