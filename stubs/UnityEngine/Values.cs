// Stand-in for the Unity engine (not rebuilt): values, time, ground-plane physics and the device
// side (sound, saved preferences, links, quitting). Art is a blank placeholder: a sprite is a name.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            (this.x, this.y, this.z) = (x, y, z);
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public float sqrMagnitude => x * x + y * y + z * z;
        public float magnitude => (float)Math.Sqrt(sqrMagnitude);
        public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : this;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static Vector3 operator -(Vector3 a) => a * -1;
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            (this.r, this.g, this.b, this.a) = (r, g, b, a);
        }

        public static Color red => new Color(1, 0, 0);
        public static Color green => new Color(0, 1, 0);
    }

    public struct Color32
    {
        public Color color;

        public Color32(byte r, byte g, byte b, byte a)
        {
            color = new Color(r / 255f, g / 255f, b / 255f, a / 255f);
        }

        public static implicit operator Color(Color32 c) => c.color;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
        public static int RoundToInt(float f) => (int)Math.Round(f);
    }

    public static class Random
    {
        static readonly System.Random source = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => source.Next(minInclusive, maxExclusive);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame counts as a fixed 0.02 s times timeScale, where Unity measures the real
        /// frame time.
        /// </summary>
        public static float deltaTime => 0.02f * timeScale;
        public static float timeSinceLevelLoad { get; internal set; }
    }

    public enum ForceMode { Force, Impulse }

    public struct ContactPoint
    {
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        // The only collider is the ground plane y = 0.
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => direction.y < 0 && origin.y >= 0 && origin.y / -direction.y <= maxDistance;
    }

    /// <summary>
    /// A body of mass 1 that falls onto the ground plane and rests there; sliding dies down.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        /// <summary>
        /// The mode is ignored and each force is added straight to the velocity. Unity does this
        /// only for ForceMode.VelocityChange, and for ForceMode.Force it scales the force by the
        /// step time and divides by the mass.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;
        public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);

        internal void Move()
        {
            if (transform.position.y > 0 || velocity.y > 0)
            {
                velocity.y -= 9.81f * Time.deltaTime;
            }
            transform.position += velocity * Time.deltaTime;
            if (transform.position.y <= 0)
            {
                transform.position.y = 0;
                velocity = new Vector3(velocity.x * 0.9f, 0, velocity.z * 0.9f);
            }
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new();
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Material
    {
        public Color color;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material = new();
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";

        static Dictionary<string, int> Read() => File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
        public static int GetInt(string key) => Read().GetValueOrDefault(key);
        public static void DeleteAll() => File.Delete(FileName);

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            File.WriteAllLines(FileName, prefs.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Application
    {
        public static int loadedLevel => Host.SceneIndex;
        public static void LoadLevel(int index) => SceneManager.LoadScene(index);
        public static void OpenURL(string url) => Console.WriteLine("Opens " + url);

        public static void Quit()
        {
            Console.WriteLine("The application quits.");
            Host.HasQuit = true;
        }
    }
}
