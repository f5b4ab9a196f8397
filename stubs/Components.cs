// Stand-in for Unity's built-in components and assets. Nothing is rendered or played: they hold their
// values (sprite, colour, clip, time and speed), and a sound played or an animation started is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Camera : Component
    {
        public Color backgroundColor;
        public float orthographicSize = 5;

        /// <summary>
        /// The first active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        /// <summary>
        /// An orthographic camera looking down z: screen pixels to world units.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            Vector3 c = transform.position;
            // Unlike Unity, which also handles perspective and rotated cameras, this always maps
            // for an unrotated orthographic camera: the screen centre (360, 640) gives the
            // camera's own x and y.
            return new Vector3(c.x + (position.x / Screen.width * 2 - 1) * w, c.y + (position.y / Screen.height * 2 - 1) * h, c.z + position.z);
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Texture : Object
    {
        public Texture(string name)
        {
            this.name = name;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture2D : Texture
    {
        readonly int m_Width, m_Height;
        Color m_Pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : base("Texture2D")
        {
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Reads the screen: nothing draws on it, so every pixel is the main camera's background colour.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
            // Ignores the rectangle and offsets and keeps one colour, the main camera's
            // background, where Unity copies the real screen pixels.
            m_Pixels = Camera.main.backgroundColor;
        }

        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            // Unlike Unity, which encodes the texture's real pixels, this writes a solid image of
            // that one colour; the format and mipChain arguments are ignored.
            byte[] row = new byte[1 + m_Width * 3];
            for (int x = 0; x < m_Width; x++)
            {
                row[1 + x * 3] = Channel(m_Pixels.r);
                row[2 + x * 3] = Channel(m_Pixels.g);
                row[3 + x * 3] = Channel(m_Pixels.b);
            }
            var data = new MemoryStream();
            using (var z = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < m_Height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, m_Width);
            BigEndian(header, 4, m_Height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", data.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Channel(float v)
        {
            return (byte)Math.Round(Mathf.Clamp(v, 0, 1) * 255);
        }

        static void BigEndian(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[12 + data.Length];
            BigEndian(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            BigEndian(b, 8 + data.Length, (int)~crc);
            s.Write(b, 0, b.Length);
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            // Only logs the clip's name, where Unity plays the sound; mute is not consulted.
            Debug.Log("[sound] " + clip.name);
        }
    }

    public class AnimationState
    {
        public float time;
        public float speed = 1;
        public float length;
    }

    public class Animation : Component
    {
        Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        /// <summary>
        /// The host's part: a clip that this animation holds.
        /// </summary>
        public void AddClip(string clipName, float length)
        {
            m_States[clipName] = new AnimationState { length = length };
        }

        public AnimationState this[string clipName]
        {
            get { return m_States.TryGetValue(clipName, out AnimationState s) ? s : null; }
        }

        public bool Play(string clipName)
        {
            AnimationState s = this[clipName];
            if (s == null) return false;
            // Only logs; unlike in Unity, the state's time never advances.
            Debug.Log("[animation] " + name + " plays " + clipName + (s.speed < 0 ? " backwards" : string.Empty));
            return true;
        }
    }

    public class Animator : Component
    {
        public void Play(string stateName)
        {
            Debug.Log("[animation] " + name + " plays " + stateName);
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// How long it is alive after it starts.
        /// </summary>
        public float duration = 1;
        float m_Started = -1;

        public bool IsAlive()
        {
            // Unlike Unity, which counts from when the system starts playing, this counts from the
            // first IsAlive call.
            if (m_Started < 0) m_Started = Time.time;
            return Time.time - m_Started < duration;
        }
    }

    /// <summary>
    /// Kept in a file in Application.persistentDataPath, written at every change.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> s_Values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        internal static void Clear()
        {
            s_Values.Clear();
        }

        internal static void Load()
        {
            s_Values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3) s_Values[p[1]] = p[0] == "int" ? int.Parse(p[2]) : p[2];
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (KeyValuePair<string, object> v in s_Values)
            {
                lines.Add((v.Value is int ? "int" : "string") + "\t" + v.Key + "\t" + v.Value);
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return s_Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
            // Unlike Unity, which writes on quit or on PlayerPrefs.Save, every set rewrites the
            // whole file at once.
            Save();
        }

        public static string GetString(string key, string defaultValue)
        {
            return s_Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            s_Values[key] = value;
            Save();
        }
    }

    /// <summary>
    /// Stand-in for the Android bridge: a device stand-in that logs each call.
    /// </summary>
    public class AndroidJavaObject
    {
        protected readonly string m_ClassName;

        public AndroidJavaObject(string className, params object[] args) : this(className, true, args)
        {
        }

        internal AndroidJavaObject(string className, bool log, object[] args)
        {
            m_ClassName = className;
            if (log) Log("new", args);
        }

        protected void Log(string member, object[] args)
        {
            Debug.Log("[android] " + m_ClassName + "." + member + "(" + string.Join(", ", args) + ")");
        }

        public override string ToString()
        {
            return m_ClassName;
        }

        public void Call(string methodName, params object[] args)
        {
            Log(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Log(methodName, args);
            // Nothing reaches Java: a string result is the class and member name, and any other
            // result is a new, unlogged object of that name.
            return Result<T>(m_ClassName + "." + methodName);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return Call<T>(methodName, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return Call<T>(fieldName);
        }

        static T Result<T>(string what)
        {
            return typeof(T) == typeof(string) ? (T)(object)what : (T)(object)new AndroidJavaObject(what, false, null);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, false, null)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Component
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        float m_FillAmount = 1;

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp(value, 0, 1); } }
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }
}
