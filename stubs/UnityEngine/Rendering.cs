// Stand-in for the Unity engine's renderer, cameras, sound, settings and application services.
// Nothing is drawn or played: art and clips are named blank placeholders, and what the player would
// see or hear is printed or kept for the host to show.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id))
            {
                id = ids.Count + 1;
                ids[name] = id;
            }
            return id;
        }

        public static Shader Find(string name)
        {
            // Unity returns null for a shader name it cannot find; this stub always returns a new
            // shader with that name.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            name = shader == null ? "" : shader.name;
        }

        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(int nameID)
        {
            return floats.TryGetValue(nameID, out float value) ? value : 0;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Renderer : Component
    {
        Material shared;
        bool own;

        public bool enabled = true;

        /// <summary>The first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!own && shared != null)
                {
                    shared = new Material(shared) { name = shared.name + " (Instance)" };
                }
                own = true;
                return shared;
            }
            set
            {
                shared = value;
                own = true;
            }
        }

        public Material sharedMaterial
        {
            get { return shared; }
            set { shared = value; own = false; }
        }
    }

    public class TrailRenderer : Renderer
    {
        public bool emitting = true;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
            // Unity plays the clip; this stub only logs the clip's name.
            Debug.Log("Music plays: " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            Debug.Log("Music stops");
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        /// <summary>Half the view's width and height at a distance of 1.</summary>
        Vector2 HalfView()
        {
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(tan * Screen.width / Screen.height, tan);
        }

        Vector3 Local(Vector3 screen)
        {
            Vector2 half = HalfView();
            return new Vector3((screen.x / Screen.width * 2 - 1) * half.x, (screen.y / Screen.height * 2 - 1) * half.y, 1);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            Vector3 local = Local(pos);
            return new Ray(transform.position + transform.rotation * (local * nearClipPlane), transform.rotation * local);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + transform.rotation * (Local(position) * position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView();
            return new Vector3((local.x / local.z / half.x + 1) / 2 * Screen.width, (local.y / local.z / half.y + 1) / 2 * Screen.height, local.z);
        }
    }

    public static class QualitySettings
    {
        static int level;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
            // The applyExpensiveChanges argument is ignored in this stub.
            level = index;
        }

        public static int GetQualityLevel()
        {
            return level;
        }
    }

    public static class Application
    {
        /// <summary>The save folder; the host sets it.</summary>
        public static string persistentDataPath = ".";

        /// <summary>The application's identifier; a setting of the host.</summary>
        public static string identifier = "";

        public static void OpenURL(string url)
        {
            Debug.Log("Opens " + url);
        }

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
        }
    }

    /// <summary>Public fields only, as the engine's serializer does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver
            {
                Modifiers =
                {
                    info =>
                    {
                        for (int i = info.Properties.Count - 1; i >= 0; i--)
                        {
                            // Only public fields remain, because IncludeFields adds public fields
                            // only. Unity's JsonUtility also writes private fields marked
                            // SerializeField, which this stub leaves out.
                            if (!(info.Properties[i].AttributeProvider is FieldInfo))
                            {
                                info.Properties.RemoveAt(i);
                            }
                        }
                    }
                }
            }
        };

        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(Engine.SceneAt(sceneBuildIndex));
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return Engine.RequestScene(sceneName);
        }
    }
}
