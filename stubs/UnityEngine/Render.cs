// Stand-in for Unity's rendering components and assets: UnityEngine.Renderer, SpriteRenderer, LineRenderer,
// Material, Sprite, Texture, Texture2D, TextMesh, ParticleSystem, Animator
// (engine not available on .NET). Nothing is drawn; the state the scripts set is kept so it can be read back.
// Material property tables are replaced rather than changed in place, so a shallow copy (Instantiate) stays independent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        Material[] mats;
        [NonSerialized] Renderer matsOwner; // set when mats holds this renderer's own copies (a clone makes its own)

        Material[] Shared
        {
            get { return mats ?? (mats = new[] { new Material { name = "Default-Material" } }); }
        }

        /// <summary>World box at the transform position, without size unless the renderer knows its shape.</summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial { get { return Shared[0]; } }
        public Material[] sharedMaterials { get { return (Material[])Shared.Clone(); } }

        /// <summary>As in Unity, reading material(s) first replaces the shared materials with copies owned by this renderer.</summary>
        public Material material { get { return materials[0]; } }
        public Material[] materials
        {
            get
            {
                if (matsOwner != this)
                {
                    mats = Shared.Select(m => new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    matsOwner = this;
                }
                return (Material[])mats.Clone();
            }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's box (size and pivot) through the transform, as a world axis-aligned box.</summary>
        public override Bounds bounds
        {
            get
            {
                if (sprite == null) return base.bounds;
                Bounds s = sprite.bounds;
                Vector3 lo = Vector3.one * float.PositiveInfinity, hi = -lo;
                for (int i = 0; i < 4; i++)
                {
                    Vector3 p = transform.TransformPoint(s.center + new Vector3((i & 1) == 0 ? -s.extents.x : s.extents.x, (i & 2) == 0 ? -s.extents.y : s.extents.y, 0f));
                    lo = Vector3.Min(lo, p); hi = Vector3.Max(hi, p);
                }
                Bounds b = new Bounds();
                b.SetMinMax(lo, hi);
                return b;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count)
        {
            var p = new Vector3[Math.Max(0, count)];
            Array.Copy(positions, p, Math.Min(p.Length, positions.Length));
            positions = p;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length) Debug.LogError("LineRenderer.SetPosition index out of bounds!");
            else positions[index] = position;
        }

        /// <summary>Read-back for tests (Unity 5.5+ names): vertex count and the stored vertices.</summary>
        public int positionCount { get { return positions.Length; } }
        public Vector3 GetPosition(int index) { return positions[index]; }
    }

    /// <summary>Shader properties stored by name.</summary>
    public class Material : Object
    {
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Color> colors = new Dictionary<string, Color>();

        internal Material() { }
        internal Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            colors = new Dictionary<string, Color>(source.colors);
        }

        public void SetFloat(string propertyName, float value) { floats = new Dictionary<string, float>(floats) { [propertyName] = value }; }
        public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0f; }
        public void SetColor(string propertyName, Color value) { colors = new Dictionary<string, Color>(colors) { [propertyName] = value }; }
        public Color GetColor(string propertyName) { Color v; return colors.TryGetValue(propertyName, out v) ? v : new Color(0, 0, 0, 0); }
    }

    public class Texture : Object { }

    /// <summary>No pixels are kept: sprites take their size from their rect.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        Texture2D tex;
        Rect r;
        Vector2 pivotNorm;
        float ppu;

        Sprite() { }

        /// <summary>pivot is normalized (0..1 of rect); one world unit is pixelsPerUnit texture pixels.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite { tex = texture, r = rect, pivotNorm = pivot, ppu = pixelsPerUnit };
        }

        public Texture2D texture { get { return tex; } }
        public Rect rect { get { return r; } }

        /// <summary>Local box: size = rect size / pixelsPerUnit, centre shifted so the pivot sits at the origin.</summary>
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(r.width / ppu, r.height / ppu, 0f);
                return new Bounds(new Vector3((0.5f - pivotNorm.x) * size.x, (0.5f - pivotNorm.y) * size.y, 0f), size);
            }
        }
    }

    public class TextMesh : Component
    {
        string t = "";
        public string text { get { return t; } set { t = value ?? ""; } }
        public Color color = Color.white;
        public int fontSize;
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool isPlaying { get { return playing; } }
        public void Play() { playing = true; }
    }

    /// <summary>No state machine runs here, so parameters change nothing.</summary>
    public class Animator : Behaviour
    {
        public void SetFloat(string name, float value) { }
        public void SetBool(string name, bool value) { }
    }
}
