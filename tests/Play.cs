using System;
using System.Globalization;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example started as a player starts it, with a save folder of its own: typed lines in, what
/// the game printed out.
/// </summary>
public sealed class Play : IDisposable
{
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();
    private readonly string dataPath = Directory.CreateTempSubdirectory().FullName;

    public Play(string culture = "en-US")
    {
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Console.SetOut(output);
        ADS.countADS = 0;
        MoreGamesHelper.dataWWW = string.Empty;
        StartScreenManager.OpenCharacterAndLevelForADS = false;
        Host.Start();
    }

    /// <summary>
    /// Plays the lines and returns what was printed since the last call.
    /// </summary>
    public string Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            Host.Execute(line);
        }
        string printed = output.ToString();
        output.GetStringBuilder().Clear();
        return printed;
    }

    /// <summary>
    /// Quits and starts the example again on the same save folder.
    /// </summary>
    public string Restart()
    {
        Engine.Quit();
        Host.Start();
        return Do();
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Directory.Delete(dataPath, true);
    }
}
