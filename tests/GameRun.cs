// Runs the start (host) as a player would: typed commands in, the game's log out.
using System;
using System.Diagnostics;
using System.IO;

public static class GameRun
{
    // A fresh save unless prefs names the save file of an earlier run.
    public static string Run(string commands, string prefs = null)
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
        using var process = Process.Start(info);
        var error = process.StandardError.ReadToEndAsync();
        process.StandardInput.Write(commands.Replace(";", "\n") + "\nquit\n");
        process.StandardInput.Close();
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        return output + error.Result;
    }

    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".json");
    }
}
