// Runs the start (host) as a player would: typed commands in, the game's log out.
using System;
using System.Diagnostics;
using System.IO;
using System.Text.Json.Nodes;

// Each test runs the start as its own process; one at a time, so that a run's game time is not raced by the others.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    // A fresh save unless prefs names the save file of an earlier run; culture names the device's
    // region (LANG), e.g. "de_DE.UTF-8".
    public static string Run(string commands, string prefs = null, string culture = null)
    {
        prefs ??= Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "host.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            WorkingDirectory = AppContext.BaseDirectory,
        };
        info.Environment["GAME_PREFS"] = prefs;
        if (culture != null)
            info.Environment["LANG"] = culture;
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        // "sleep N" is not the game's: the test waits N real seconds before it types on, as the clock goes on for a player.
        foreach (string command in (commands + ";quit").Split(';'))
        {
            if (command.StartsWith("sleep "))
            {
                process.StandardInput.Flush();
                System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(command.Substring(6))));
            }
            else
                process.StandardInput.WriteLine(command);
        }
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output + error.Result;
    }

    // A save file holding these ints and strings, e.g. Prefs("FIRST_ENTER_GAME", 1) for a player who
    // has played the first level and starts in the merge scene.
    public static string Prefs(params object[] keyValues)
    {
        var ints = new JsonObject();
        var strings = new JsonObject();
        for (int i = 0; i < keyValues.Length; i += 2)
        {
            if (keyValues[i + 1] is int n)
                ints[(string)keyValues[i]] = n;
            else
                strings[(string)keyValues[i]] = keyValues[i + 1].ToString();
        }
        string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, new JsonObject { ["ints"] = ints, ["floats"] = new JsonObject(), ["strings"] = strings }.ToJsonString());
        return path;
    }

    // The saved board (GridsData): one seat per level given, 0 an empty seat, others an aircraft of that level.
    public static string Board(params int[] levels)
    {
        return "{\"dataList\":[" + string.Join(",", Array.ConvertAll(levels, l => "{\"content\":{\"level\":" + l + ",\"type\":" + (l > 0 ? 1 : 0) + "}}")) + "]}";
    }

    public static string Pref(string prefs, string key)
    {
        var all = JsonNode.Parse(File.ReadAllText(prefs));
        foreach (string kind in new[] { "ints", "floats", "strings" })
        {
            if (all[kind]?[key] is JsonNode value)
                return value.ToString();
        }
        return null;
    }

    // Changes one saved string between runs, e.g. a time stamp set back.
    public static void SetPref(string prefs, string key, string value)
    {
        var all = JsonNode.Parse(File.ReadAllText(prefs));
        all["strings"][key] = value;
        File.WriteAllText(prefs, all.ToJsonString());
    }

    // The text that `show` printed last for the object path ending in name.
    public static string Shown(string output, string name)
    {
        string found = null;
        foreach (string line in output.Split('\n'))
        {
            int colon = line.IndexOf(": ");
            if (colon > 0 && (line.Substring(0, colon) == name || line.Substring(0, colon).EndsWith("/" + name)))
                found = line.Substring(colon + 2).Trim();
        }
        return found;
    }
}
