// Stand-in for UnityEngine's rendering types (Renderer and its kinds, Material, Mesh, Texture, Sprite, TextMesh, Font, Camera,
// Light, Graphics, Gizmos, Matrix4x4): state holders that draw nothing; the camera's projection is real.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    // ---------------- assets ----------------
    public class Material : Object
    {
        // replaced, never changed in place, so that a copied material (Instantiate) keeps its own values
        private Dictionary<string, Color> mColors = new Dictionary<string, Color>();
        private Dictionary<string, float> mFloats = new Dictionary<string, float>();

        public Material() { }
        public Material(Material source) { name = source.name; mColors = source.mColors; mFloats = source.mFloats; }

        public void SetColor(string name, Color value) { mColors = new Dictionary<string, Color>(mColors) { [name] = value }; }
        public Color GetColor(string name) { return mColors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetFloat(string name, float value) { mFloats = new Dictionary<string, float>(mFloats) { [name] = value }; }
    }

    public class Mesh : Object
    {
        public Mesh() { }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }

    public class Texture : Object
    {
        internal Texture() { }
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D() { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            this.width = width; this.height = height;
        }
    }

    public class Sprite : Object
    {
        internal Sprite() { }
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot };
        }
    }

    // ---------------- renderers ----------------
    public class Renderer : Component
    {
        private Material[] mShared = { new Material { name = "Default-Material" } };   // the scene's material: a blank one
        private Material[] mInstances;
        private int mInstancesOwner;     // the renderer the instances were made for: a copied renderer makes its own

        public bool enabled { get; set; } = true;
        /// <summary>A unit box at the object (there is no mesh to measure).</summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }

        public Material sharedMaterial
        {
            get { return mShared.Length > 0 ? mShared[0] : null; }
            set { mShared = new[] { value }; mInstances = null; }
        }
        /// <summary>As in Unity: the first access gives this renderer its own copy of the shared material, which it then uses.</summary>
        public Material material
        {
            get
            {
                if (mInstances == null || mInstancesOwner != GetInstanceID())
                {
                    mInstances = mShared.Select(m => m == null ? null : new Material(m) { name = m.name.EndsWith(" (Instance)") ? m.name : m.name + " (Instance)" }).ToArray();
                    mInstancesOwner = GetInstanceID();
                    mShared = (Material[])mInstances.Clone();
                }
                return mInstances.Length > 0 ? mInstances[0] : null;
            }
            set { sharedMaterial = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
        public Color startColor { get; set; } = Color.white;
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public struct CharacterInfo
    {
        public int index;
        public int advance { get; set; }
        [System.Obsolete("CharacterInfo.width is deprecated. Use advance instead.")]
        public float width { get { return advance; } set { advance = (int)value; } }
    }

    /// <summary>A font without glyph art: every character is there, half an em wide if ASCII, else a full em (fontSize pixels).</summary>
    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get { return 16; } }
        public bool GetCharacterInfo(char ch, out CharacterInfo info)
        {
            info = new CharacterInfo { index = ch, advance = ch < 0x80 ? fontSize / 2 : fontSize };
            return true;
        }
    }

    /// <summary>A 3D text; Unity gives its object a MeshRenderer, and it uses the built-in font unless given one.</summary>
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public Font font { get; set; } = new Font("Arial");
    }

    // ---------------- camera and light ----------------
    public sealed class Camera : Behaviour
    {
        public bool orthographic { get; set; }
        /// <summary>Half the screen height in world units (orthographic).</summary>
        public float orthographicSize { get; set; } = 5f;
        /// <summary>Vertical field of view in degrees (perspective).</summary>
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;

        /// <summary>The first enabled camera tagged "MainCamera" in the scene, else the first camera.</summary>
        public static Camera main
        {
            get
            {
                Camera[] all = Engine.FindObjects(typeof(Camera), false).Cast<Camera>().ToArray();
                return all.FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
            }
        }

        /// <summary>Screen pixels per world unit at distance z in front of the camera.</summary>
        private float PixelsPerUnit(float z)
        {
            if (orthographic) return Screen.height / (2f * orthographicSize);
            return Screen.height / 2f / Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) / z;
        }

        /// <summary>Screen pixels (origin bottom left, the camera's position at the centre) and z = distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float k = PixelsPerUnit(local.z);
            return new Vector3(Screen.width / 2f + local.x * k, Screen.height / 2f + local.y * k, local.z);
        }
        /// <summary>The exact inverse of WorldToScreenPoint.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float k = PixelsPerUnit(position.z);
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / k, (position.y - Screen.height / 2f) / k, position.z);
            return transform.position + transform.rotation * local;
        }
        /// <summary>From the near plane through the screen point.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 further = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, further - near);
        }
    }

    public sealed class Light : Behaviour { }

    // ---------------- immediate drawing: nothing is drawn ----------------
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    /// <summary>A 4x4 matrix; m{row}{column}.</summary>
    public struct Matrix4x4
    {
        public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;

        /// <summary>Translation, rotation and scale: T * R * S.</summary>
        public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
        {
            Vector3 x = q * new Vector3(s.x, 0f, 0f), y = q * new Vector3(0f, s.y, 0f), z = q * new Vector3(0f, 0f, s.z);
            return new Matrix4x4
            {
                m00 = x.x, m01 = y.x, m02 = z.x, m03 = pos.x,
                m10 = x.y, m11 = y.y, m12 = z.y, m13 = pos.y,
                m20 = x.z, m21 = y.z, m22 = z.z, m23 = pos.z,
                m33 = 1f
            };
        }
    }
}
