// Stand-in for Unity's rendering, sound, animation and UI components and TextMeshPro: each records
// what it is told; nothing is drawn, heard or played.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class RuntimeAnimatorController : Object { }
    public class Light : Behaviour { }
    public class Canvas : Behaviour { }

    public static class Shader
    {
        static readonly List<string> properties = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name))
                properties.Add(name);
            return properties.IndexOf(name);
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(int id) => floats.TryGetValue(id, out float value) ? value : 0;
    }

    public class Renderer : Behaviour
    {
        private Material ownMaterial;
        public Material material => ownMaterial ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        readonly Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called, where Unity's goes back to false when the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) => state == name;
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        string state;

        /// <summary>
        /// Only Play moves the state that IsName checks; parameters and triggers never change it,
        /// unlike Unity's Animator, which runs its state machine.
        /// </summary>
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo(state);
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays set here, where Unity clears it once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public int GetInteger(string name) => Get<int>(name);
        public bool GetBool(string name) => Get<bool>(name);
        public float GetFloat(string name) => Get<float>(name);
        T Get<T>(string name) => parameters.TryGetValue(name, out object value) ? (T)value : default;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
        public void SetNativeSize() { } // sizes the drawn rectangle, and nothing is drawn
    }
}

namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Behaviour { public string text; }
    public class TextMeshProUGUI : UnityEngine.Behaviour { public string text; }
}
