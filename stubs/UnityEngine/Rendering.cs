// Stand-in for the game engine (Unity): shaders, materials, cameras and blits keep what is set on them.
// Nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object { }

    public class Shader : Object
    {
        private static readonly Dictionary<string, float> globals = new Dictionary<string, float>();
        internal Shader(string name) { this.name = name; }
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out float value) ? value : 0f;
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        /// <summary>
        /// The shader argument is ignored, so the material has no shader. In Unity, the material is
        /// created with that shader.
        /// </summary>
        public Material(Shader shader) { }
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
        public void SetColor(string name, Color value) => colors[name] = value;
        public Color GetColor(string name) => colors.TryGetValue(name, out Color value) ? value : default;
    }

    public class ParticleSystem : Component { }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class RenderTexture : Object { }

    /// <summary>
    /// Camera.main below ignores tags. Unity's Camera.main returns only an enabled camera tagged
    /// MainCamera.
    /// </summary>
    public class Camera : Behaviour
    {
        public RenderTexture targetTexture { get; set; }
        /// <summary>The first enabled camera of an active object.</summary>
        public static Camera main => GameObject.live.Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);
    }

    public static class Graphics
    {
        /// <summary>With which material the last blit drew (null: copied unchanged) and where (null: the screen).</summary>
        public static RenderTexture lastDestination;
        public static Material lastMaterial;

        public static void Blit(RenderTexture source, RenderTexture dest, Material mat = null)
        {
            lastDestination = dest;
            lastMaterial = mat;
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum BuiltinShaderType { DeferredShading }

    public static class GraphicsSettings
    {
        private static readonly Dictionary<BuiltinShaderType, Shader> custom = new Dictionary<BuiltinShaderType, Shader>
        {
            { BuiltinShaderType.DeferredShading, new Shader("Hidden/Internal-DeferredShading") },
        };

        public static void SetCustomShader(BuiltinShaderType type, Shader shader) => custom[type] = shader;
        public static Shader GetCustomShader(BuiltinShaderType type) => custom.TryGetValue(type, out Shader shader) ? shader : null;
    }
}
