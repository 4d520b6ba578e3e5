// Plain stand-in for the Unity engine's members the game calls: time, screen, log, prefs, textures, web.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine;

public static class Time
{
    public static float time { get; internal set; }
    public static float deltaTime { get; internal set; }
    public static int frameCount { get; internal set; }
}

public static class Screen
{
    /// <summary>
    /// Fixed at 960 by 640, where Unity reports the real screen or window size.
    /// </summary>
    public static int width { get; } = 960;
    public static int height { get; } = 640;
}

public enum LogType { Error, Warning, Log }

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
}

public static class Application
{
    /// <summary>
    /// This only sets a flag held by EngineLoop. Unlike Unity's player, nothing here closes the
    /// application.
    /// </summary>
    public static void Quit() => EngineLoop.QuitRequested = true;
}

public static class PlayerPrefs
{
    private static Dictionary<string, string> values;
    private static string loadedFrom;

    private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") is string p && p.Length > 0 ? p : Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

    private static Dictionary<string, string> Values
    {
        get
        {
            string path = FilePath;
            if (values == null || loadedFrom != path)
            {
                values = new Dictionary<string, string>();
                loadedFrom = path;
                if (File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0)
                            values[Unescape(line.Substring(0, eq))] = line.Substring(eq + 1);
                    }
                }
            }
            return values;
        }
    }

    private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
    private static string Unescape(string s) => s.Replace("\\\\", "\0").Replace("\\n", "\n").Replace("\\r", "\r").Replace("\\e", "=").Replace("\0", "\\");

    private static string Get(string key, char type)
    {
        return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == type && v[1] == ':' ? Unescape(v.Substring(2)) : null;
    }

    /// <summary>
    /// Each write saves the whole file at once, where Unity keeps changes in memory until Save or a
    /// normal quit.
    /// </summary>
    private static void Set(string key, char type, string value)
    {
        Values[key] = type + ":" + Escape(value);
        Save();
    }

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), out int v) ? v : defaultValue;
    public static void SetInt(string key, int value) => Set(key, 'i', value.ToString());
    public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
    public static void SetString(string key, string value) => Set(key, 's', value ?? string.Empty);

    public static void DeleteKey(string key)
    {
        Values.Remove(key);
        Save();
    }

    public static void DeleteAll()
    {
        Values.Clear();
        Save();
    }

    public static void Save()
    {
        var sb = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in Values)
            sb.Append(Escape(kv.Key)).Append('=').Append(kv.Value).Append('\n');
        File.WriteAllText(FilePath, sb.ToString());
    }
}

public class Texture : Object
{
    public int width { get; set; }
    public int height { get; set; }
}

public class Texture2D : Texture
{
    private Color[] pixels;

    public Texture2D(int width, int height)
    {
        this.Resize(width, height);
    }

    private void Resize(int width, int height)
    {
        this.width = width;
        this.height = height;
        this.pixels = new Color[Math.Max(0, width * height)];
    }

    public void SetPixel(int x, int y, Color color)
    {
        if (x >= 0 && y >= 0 && x < this.width && y < this.height)
        {
            this.pixels[y * this.width + x] = color;
        }
    }

    // No renderer: the pixels stay where SetPixel put them, with nothing to upload.
    public void Apply()
    {
    }

    /// <summary>
    /// Unlike Unity, no pixels are decoded. A PNG only resizes the texture to the width and height
    /// in its header, and data starting with the JPEG marker is accepted with the size unchanged.
    /// </summary>
    public bool LoadImage(byte[] data)
    {
        if (data == null || data.Length == 0)
            return false;
        if (data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
        {
            this.Resize(BigEndian(data, 16), BigEndian(data, 20));
            return true;
        }
        return data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;
    }

    private static int BigEndian(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
}

public class WWW : IDisposable
{
    private static readonly HttpClient client = new();
    private readonly CancellationTokenSource cancel = new();
    private volatile bool done;
    private byte[] result = new byte[0];

    public WWW(string url)
    {
        // A local file is read at once; http goes on in the background.
        Uri local;
        if (Uri.TryCreate(url, UriKind.Absolute, out local) && local.IsFile)
        {
            try
            {
                this.result = File.ReadAllBytes(local.LocalPath);
            }
            catch (Exception)
            {
                // A failed read ends with no bytes.
            }
            this.done = true;
            return;
        }
        Task.Run(async () =>
        {
            try
            {
                using HttpResponseMessage r = await client.GetAsync(new Uri(url), this.cancel.Token);
                this.result = await r.Content.ReadAsByteArrayAsync(this.cancel.Token);
            }
            catch (Exception)
            {
                // A failed read ends with no bytes.
            }
            this.done = true;
        });
    }

    public bool isDone => this.done;
    public byte[] bytes => this.done ? this.result : new byte[0];

    public Texture2D texture
    {
        get
        {
            var t = new Texture2D(2, 2);
            t.LoadImage(this.bytes);
            return t;
        }
    }

    public void Dispose() => this.cancel.Cancel();
}
