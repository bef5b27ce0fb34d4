// Stand-in for UnityEngine.Material: keeps its shader, render queue, color and the properties set on it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Texture> textures = new Dictionary<int, Texture>();

        public Material()
        {
            shader = new Shader();
        }

        // The shader source is not compiled: the material gets a blank shader.
        public Material(string contents) : this()
        {
        }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get; set; } = Color.white;

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        // 0 when never set.
        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(Shader.PropertyToID(name), out value);
            return value;
        }

        public void SetTexture(string name, Texture value)
        {
            textures[Shader.PropertyToID(name)] = value;
        }

        // null when never set.
        public Texture GetTexture(string name)
        {
            Texture value;
            textures.TryGetValue(Shader.PropertyToID(name), out value);
            return value;
        }
    }
}
