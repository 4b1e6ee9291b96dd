// Stand-in for the game engine (not available here): saved settings, web requests and the
// on-screen keyboard, with only the members that the scripts in src/ call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    /// <summary>
    /// Whole numbers saved under string keys, kept in the file that the host names with Load.
    /// </summary>
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        private static string file;

        /// <summary>
        /// The host's side: drops what is held, then keeps the prefs in the file at path and loads
        /// what it holds; with no path they are kept in memory only.
        /// </summary>
        public static void Load(string path)
        {
            values.Clear();
            file = path;
            if (path != null && File.Exists(path))
            {
                foreach (var line in File.ReadAllLines(path))
                {
                    var parts = line.Split('=');
                    values[parts[0]] = int.Parse(parts[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            int old;
            if (values.TryGetValue(key, out old) && old == value)
            {
                return;
            }
            values[key] = value;
            if (file != null)
            {
                File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }

    /// <summary>
    /// A GET request of its URL, made when it is created; yielding it waits a frame.
    /// </summary>
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public WWW(string url)
        {
            this.text = string.Empty;
            try
            {
                using (var response = client.GetAsync(url).GetAwaiter().GetResult())
                {
                    this.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                    if (!response.IsSuccessStatusCode)
                    {
                        this.error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception exception)
            {
                this.error = exception.Message;
            }
        }

        public string text { get; private set; }

        public string error { get; private set; }

        public void Dispose()
        {
        }
    }

    public enum TouchScreenKeyboardType
    {
        NumberPad
    }

    /// <summary>
    /// Prints what it shows when opened; the host types into the open one and closes it.
    /// </summary>
    public class TouchScreenKeyboard
    {
        public string text;
        public bool active = true;

        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection,
                                               bool multiline, bool secure, bool alert, string textPlaceholder = "")
        {
            Console.WriteLine("Keyboard opened: \"" + text + "\"" + (textPlaceholder == "" ? "" : " (" + textPlaceholder + ")"));
            Host.Keyboard = new TouchScreenKeyboard { text = text };
            return Host.Keyboard;
        }
    }
}
