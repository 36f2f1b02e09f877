// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the
// values, camera, input, saved settings, sound, UI and scene loading that the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>Degrees, turned about z, then x, then y, as in Unity.</summary>
        public static Quaternion Euler(float x, float y, float z) => Axis(0, 1, 0, y) * Axis(1, 0, 0, x) * Axis(0, 0, 1, z);

        static Quaternion Axis(float x, float y, float z, float degrees)
        {
            var half = degrees * Math.PI / 360;
            var s = (float)Math.Sin(half);
            return new Quaternion(x * s, y * s, z * s, (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var axis = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(axis, v) * 2;
            return v + t * q.w + Vector3.Cross(axis, t);
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Max(min, Math.Min(max, value));
    }

    public static class Random
    {
        static System.Random numbers = new System.Random();

        public static void InitState(int seed) => numbers = new System.Random(seed);

        /// <summary>
        /// Never returns max, since NextDouble is below 1, while Unity's float Range can return
        /// either bound.
        /// </summary>
        public static float Range(float min, float max) => min + (float)numbers.NextDouble() * (max - min);

        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) => numbers.Next(min, max);
    }

    public static class Time
    {
        /// <summary>
        /// A fixed step per frame, where Unity's deltaTime varies with the frame rate.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float time => (float)Engine.time;
    }

    public static class Input
    {
        public static Vector3 mousePosition;
    }

    /// <summary>Orthographic, with a fixed screen size in pixels.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 540, pixelHeight = 960;

        /// <summary>
        /// The first active object with a Camera, regardless of tag, while Unity takes the enabled
        /// camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float HalfWidth => orthographicSize * pixelWidth / pixelHeight;

        public Vector3 ViewportToWorldPoint(Vector3 v) =>
            transform.position + new Vector3((v.x - 0.5f) * 2 * HalfWidth, (v.y - 0.5f) * 2 * orthographicSize, v.z);

        public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var d = p - transform.position;
            return new Vector3((d.x / HalfWidth / 2 + 0.5f) * pixelWidth, (d.y / orthographicSize / 2 + 0.5f) * pixelHeight, d.z);
        }
    }

    /// <summary>Kept in a file beside the program, so the values outlive it.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, int> prefs;

        static Dictionary<string, int> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Prefs.TryGetValue(key, out var value) ? value : 0;

        /// <summary>
        /// Writes the file on each call, while Unity writes prefs to disk on quit or Save.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public static class Handheld
    {
        public static void Vibrate() => Console.WriteLine("Handheld: the phone vibrates");
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Art is not here: a sprite is its name.</summary>
    public class Sprite : Object { }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Button : Behaviour
    {
        /// <summary>
        /// A plain Action, where Unity's onClick is an event that takes listeners through
        /// AddListener.
        /// </summary>
        public Action onClick;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What each scene holds; play/ registers its builders.</summary>
        public static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int? pending;

        /// <summary>Takes effect at the start of the next frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
