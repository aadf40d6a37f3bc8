using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Unity's part: loads the scenes, runs the frames and turns typed lines into button presses.
/// </summary>
public static class Host
{
    /// <summary>
    /// A fresh start of the game: both scenes registered and the start screen loaded.
    /// </summary>
    public static void Start()
    {
        Engine.Boot();
        Scenes.MoreGamesDataURL = MoreGamesServer.Start();
        Engine.Register(nameof(AllScenes.StartScreen), Scenes.StartScreen);
        Engine.Register(nameof(AllScenes.Running), Scenes.Running);
        var loading = SceneManager.LoadSceneAsync(nameof(AllScenes.StartScreen));
        while (!loading.isDone)
        {
            Engine.Frame();
        }
    }

    /// <summary>
    /// Plays every line of the input until it ends or the game quits; the preferences are saved.
    /// </summary>
    public static void Run(TextReader input)
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
        Engine.Quit();
    }

    /// <summary>
    /// One typed line, then one frame.
    /// </summary>
    public static void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : null;
        switch (words[0])
        {
            case "":
                break;
            case "type":
                var field = Object.FindObjectOfType<InputField>();
                if (field == null)
                {
                    Console.WriteLine("no input field");
                    break;
                }
                field.text = argument ?? string.Empty;
                break;
            case "key":
                Engine.Press(Enum.Parse<KeyCode>(argument));
                break;
            case "wait":
                for (int i = 1; i < Math.Round(double.Parse(argument) / Engine.FrameTime) && !Engine.QuitRequested; i++)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Show();
                break;
            default:
                Press(words[0], argument);
                break;
        }
        Engine.Frame();
    }

    /// <summary>
    /// A button press: the public method of that name on an active component of the game.
    /// </summary>
    private static void Press(string method, string argument)
    {
        foreach (var component in Object.FindObjectsOfType<MonoBehaviour>().Where(c => c.enabled && c.GetType().Assembly == typeof(StartScreenManager).Assembly))
        {
            var info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public);
            if (info != null)
            {
                var parameters = info.GetParameters();
                var arguments = parameters.Length == 0 ? null : new[] { Convert.ChangeType(argument, parameters[0].ParameterType) };
                info.Invoke(component, arguments);
                return;
            }
        }
        Console.WriteLine("no button: " + method);
    }

    /// <summary>
    /// Each active object with a Text, Image or SpriteRenderer: its name and its text or sprite.
    /// </summary>
    private static void Show()
    {
        foreach (var component in Object.FindObjectsOfType<Behaviour>().Where(c => c.enabled))
        {
            switch (component)
            {
                case Text text:
                    Console.WriteLine(text.gameObject.name + ": " + text.text);
                    break;
                case Image image:
                    Console.WriteLine(image.gameObject.name + " [" + image.sprite?.name + "]");
                    break;
                case SpriteRenderer sprite:
                    Console.WriteLine(sprite.gameObject.name + " [" + sprite.sprite?.name + "]");
                    break;
            }
        }
    }
}
