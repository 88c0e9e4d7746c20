// Stand-in for the Unity engine's values and services (UnityEngine): vectors, colours, input,
// frame time, logging, the app's folders, PlayerPrefs, JsonUtility, textures, camera, sound and
// clipboard.
// Not the engine's code: written from the calls that the scripts in src/ make. There is no
// renderer, speaker or screen: a camera draws nothing and a PNG comes out blank.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Gives an all-zero quaternion in this stub, whereas Unity's identity is (0, 0, 0, 1).
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 size => new Vector2(width, height);
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1, 1);
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f, MidpointRounding.ToEven);
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        L = 108,
        S = 115
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.Keys.Contains(key);
        }
    }

    public static class Time
    {
        public static float deltaTime => Engine.DeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static string dataPath { get; internal set; }

        public static void OpenURL(string url)
        {
            // Only prints the address in this stub; Unity opens it in the system browser.
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>
    /// Kept in memory and written by Save to a file of its own in dataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> Strings = new Dictionary<string, string>();
        internal static Dictionary<string, int> Ints = new Dictionary<string, int>();

        static string FilePath => Path.Combine(Application.dataPath, "PlayerPrefs.txt");

        public static void SetString(string key, string value)
        {
            Strings[key] = value;
        }

        public static string GetString(string key)
        {
            return Strings.TryGetValue(key, out string value) ? value : "";
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static int GetInt(string key)
        {
            return Ints.TryGetValue(key, out int value) ? value : 0;
        }

        public static bool HasKey(string key)
        {
            return Strings.ContainsKey(key) || Ints.ContainsKey(key);
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize((Strings, Ints), JsonUtility.Options));
        }

        internal static void Load()
        {
            if (File.Exists(FilePath))
            {
                (Strings, Ints) = JsonSerializer.Deserialize<(Dictionary<string, string>, Dictionary<string, int>)>(File.ReadAllText(FilePath), JsonUtility.Options);
            }
        }
    }

    /// <summary>
    /// Public fields as JSON; an engine object inside is kept as {"instanceID":N}.
    /// </summary>
    public static class JsonUtility
    {
        internal static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Converters = { new References() }
        };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), Options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, Options);
        }

        sealed class References : JsonConverterFactory
        {
            public override bool CanConvert(Type type)
            {
                return typeof(Object).IsAssignableFrom(type);
            }

            public override JsonConverter CreateConverter(Type type, JsonSerializerOptions options)
            {
                return (JsonConverter)Activator.CreateInstance(typeof(Reference<>).MakeGenericType(type));
            }
        }

        sealed class Reference<T> : JsonConverter<T> where T : Object
        {
            public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options)
            {
                int id = JsonDocument.ParseValue(ref reader).RootElement.GetProperty("instanceID").GetInt32();
                return Engine.Registry.TryGetValue(id, out Object found) && found ? found as T : null;
            }

            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options)
            {
                writer.WriteStartObject();
                writer.WriteNumber("instanceID", value ? value.Id : 0);
                writer.WriteEndObject();
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal Task Task;
        public bool isDone => Task.IsCompleted;
    }

    public class ScriptableObject : Object
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string menuName;
        public string fileName;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public class Texture2D : Texture
    {
        internal byte[] Data;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The texture format and mipChain arguments are ignored here, unlike Unity, which uses
        /// them.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height)
        {
        }

        /// <summary>
        /// Copies nothing in this stub; Unity reads pixels from the active render target into the
        /// texture.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public static class ImageConversion
    {
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Stores the bytes without decoding them and always returns true; Unity decodes the
            // image, resizes the texture to match and returns false on bad data.
            tex.Data = data;
            return true;
        }

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            // Always gives a black image of the texture's size, whatever was loaded or read.
            return BlankPng(tex.width, tex.height);
        }

        // A valid PNG of that size, every pixel black: nothing is drawn here.
        internal static byte[] BlankPng(int width, int height)
        {
            var pixels = new MemoryStream();
            using (var zlib = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                zlib.Write(new byte[(width * 3 + 1) * height]);
            }
            var header = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(header, width);
            BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            var number = new byte[4];
            BinaryPrimitives.WriteInt32BigEndian(number, data.Length);
            png.Write(number);
            png.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(number, ~crc);
            png.Write(number);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    public class Camera : Behaviour
    {
        public RenderTexture targetTexture;

        /// <summary>
        /// Draws nothing in this stub, unlike Unity's Camera.Render.
        /// </summary>
        public void Render()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// Plays no sound in this stub.
        /// </summary>
        public void Play()
        {
        }
    }

    public class TextEditor
    {
        public string text;

        public void SelectAll()
        {
        }

        public void Copy()
        {
            // Copies the whole text whatever the selection, into the engine's clipboard rather
            // than the system one.
            Engine.Clipboard = text;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            Fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }
}
