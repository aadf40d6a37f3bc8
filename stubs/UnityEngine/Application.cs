// Stand-in for the Unity engine's Application, Resources and Input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        English,
        Russian
    }

    public enum RuntimePlatform
    {
        Android
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Application
    {
        /// <summary>
        /// From the operating system's UI culture: Russian for "ru", else English.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get { return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "ru" ? SystemLanguage.Russian : SystemLanguage.English; }
        }

        /// <summary>
        /// The game's target.
        /// </summary>
        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.Android; }
        }

        /// <summary>
        /// Reachable unless a test sets it.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get
            {
                return Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "runner");
            }
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: " + url);
        }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    /// <summary>
    /// Loads the placeholder Resources/NAME.png beside the program; null when there is none.
    /// </summary>
    public static class Resources
    {
        private static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

        public static T Load<T>(string path) where T : Object
        {
            if (!sprites.TryGetValue(path, out var sprite))
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
                sprite = File.Exists(file) ? Sprite.Create(Texture2D.FromPng(path, File.ReadAllBytes(file)), default, default) : null;
                sprites[path] = sprite;
            }
            return sprite as T;
        }
    }

    public static class Input
    {
        /// <summary>
        /// True in the frame in which the host pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.pressedKey == key;
        }
    }
}
