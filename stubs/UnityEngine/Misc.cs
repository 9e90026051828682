// Stand-in for Unity (UnityEngine and its packages): time, debug, random, files, JSON, attributes, rendering, UI, TMPro, input, tilemaps, scenes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, fixedDeltaTime = 0.02f;
    }

    public static class Debug
    {
        /// <summary>
        /// All three levels print plain text to standard error. Unity instead sends them to its
        /// console with a log level and a stack trace.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random rng = new();
        public static int Range(int minInclusive, int maxExclusive) => rng.Next(minInclusive, maxExclusive);
        /// <summary>
        /// NextDouble stays below 1, so max is never returned here. Unity's float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Application
    {
        static string path = Path.Combine(Environment.CurrentDirectory, "PersistentData");
        /// <summary>
        /// The path can be set, and by default it is a folder under the working directory. In Unity
        /// it is read-only.
        /// </summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; }
    }

    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type type)
            {
                var list = new List<MemberInfo>();
                for (var t = type; t != null; t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => f.FieldType != typeof(Type) && (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute)) || f.IsDefined(typeof(SerializeField)))));
                return list;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        static readonly JsonSerializerSettings settings = new() { ContractResolver = new Fields() };
        public static string ToJson(object obj, bool prettyPrint) => JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public class SerializeField : Attribute { }
    public class SerializeReference : Attribute { }
    public class HideInInspector : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class CreateAssetMenuAttribute : Attribute { public string menuName { get; set; } }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing in this stub.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public class Animator : Behaviour
    {
        public readonly List<string> Triggers = new();
        /// <summary>
        /// Only records the trigger name. There is no state machine as in Unity's Animator.
        /// </summary>
        public void SetTrigger(string name) => Triggers.Add(name);
    }

    public class LineRenderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// Holds exactly two points, with no positionCount to change that.
        /// </summary>
        Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour { public Sprite sprite; }
    public class Slider : Behaviour { public float value; }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text; }
}

namespace UnityEngine.InputSystem
{
    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public class InputAction
    {
        public struct CallbackContext
        {
            readonly InputActionPhase phase;
            readonly object value;
            public CallbackContext(InputActionPhase phase, object value) { this.phase = phase; this.value = value; }

            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() where T : struct => value == null ? default : value is T t ? t : (T)Convert.ChangeType(value, typeof(T));
        }
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject { }
    public class Tile : TileBase { }

    public class Tilemap : Component
    {
        internal Dictionary<Vector3Int, TileBase> tiles = new();

        public void SetTile(Vector3Int position, TileBase tile)
        {
            if (tile == null) tiles.Remove(position);
            else tiles[position] = tile;
        }

        public T GetTile<T>(Vector3Int position) where T : TileBase => tiles.GetValueOrDefault(position) as T;
        /// <summary>
        /// Cells here are one unit wide with no cell size or anchor, in both directions. Unity
        /// takes these from the grid.
        /// </summary>
        public Vector3Int WorldToCell(Vector3 world)
        {
            var l = world - transform.position;
            return new(Mathf.FloorToInt(l.x), Mathf.FloorToInt(l.y), Mathf.FloorToInt(l.z));
        }
        public Vector3 CellToWorld(Vector3Int cell) => transform.position + new Vector3(cell.x, cell.y, cell.z);
    }

    public class TilemapCollider2D : Collider2D
    {
        internal override IEnumerable<Bounds> Boxes()
        {
            var map = GetComponent<Tilemap>();
            return map == null ? Enumerable.Empty<Bounds>() : map.tiles.Keys.Select(k => new Bounds(map.CellToWorld(k) + new Vector3(0.5f, 0.5f), new Vector3(1, 1)));
        }

        public override Bounds bounds
        {
            get
            {
                var b = Boxes().ToList();
                if (b.Count == 0) return default;
                Vector3 lo = b[0].min, hi = b[0].max;
                foreach (var x in b) (lo, hi) = (new(Math.Min(lo.x, x.min.x), Math.Min(lo.y, x.min.y)), new(Math.Max(hi.x, x.max.x), Math.Max(hi.y, x.max.y)));
                return new((lo + hi) / 2, hi - lo);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);
    }
}
