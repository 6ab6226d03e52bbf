using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

/// <summary>Runs the start (the game's own process) on a save folder with typed commands and returns what it printed.</summary>
public static class GameRun
{
    public static string NewSave()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    public static string Play(string save, params string[] commands) { return PlayOn("Android", save, commands); }

    /// <summary>Runs the start as on another platform (GAME_PLATFORM), e.g. IPhonePlayer.</summary>
    public static string PlayOn(string platform, string save, params string[] commands)
    {
        string game = typeof(Player).Assembly.Location;
        ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + game + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        info.Environment["GAME_SAVE_DIR"] = save;
        info.Environment["GAME_SEED"] = "7";
        info.Environment["GAME_PLATFORM"] = platform;
        using (Process p = Process.Start(info))
        {
            System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
            foreach (string c in commands) p.StandardInput.WriteLine(c);
            p.StandardInput.Close();
            string output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            LastErrors = err.Result;
            return output;
        }
    }

    /// <summary>What the last run on this thread printed to standard error (test classes run in parallel, each on its own thread).</summary>
    [ThreadStatic] public static string LastErrors;

    /// <summary>The achievement screen: all 20 of the game's achievements, the given ones unlocked (100%), the rest 0%.</summary>
    public static string Achievements(params int[] unlocked)
    {
        return "Achievements:\n" + string.Concat(Enumerable.Range(1, 20).Select(i => "a" + i + ": " + (unlocked.Contains(i) ? 100 : 0) + "%\n"));
    }

    /// <summary>Reads the save the game left: the user data under the save key.</summary>
    public static UserData ReadSave(string save)
    {
        Dictionary<string, string> prefs = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(Path.Combine(save, "playerprefs.json")));
        return JsonFx.Json.JsonReader.Deserialize<UserData>(prefs[KiwiDefines.SaveKey]);
    }

    /// <summary>Writes a save as the game keeps it: the user data JSON in the player prefs under the save key.</summary>
    public static void WriteSave(string save, UserData data)
    {
        Dictionary<string, string> prefs = new Dictionary<string, string>();
        prefs[KiwiDefines.SaveKey] = JsonFx.Json.JsonWriter.Serialize(data);
        File.WriteAllText(Path.Combine(save, "playerprefs.json"), System.Text.Json.JsonSerializer.Serialize(prefs));
    }
}
