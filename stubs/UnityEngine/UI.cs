// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events):
// the graphics, button and mesh-effect members the game calls. A Text builds a mesh of one quad a
// character whenever its text changes, and hands it to the mesh effects on its object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList()) call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => enabled && gameObject.activeInHierarchy;
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        public Material material;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        string _text = "";
        public int fontSize = 14;
        internal bool dirty;
        internal float[] characterLefts = new float[0];

        public string text
        {
            get => _text;
            set { _text = value ?? ""; dirty = true; }
        }

        // Every character is half the font size wide.
        public float preferredWidth => text.Length * fontSize / 2f;

        internal override void Copied()
        {
            dirty = true;
        }

        // One quad per character, centred on the object; then each enabled mesh effect modifies it.
        internal void BuildMesh()
        {
            dirty = false;
            float advance = fontSize / 2f, left = -preferredWidth / 2f;
            var vh = new VertexHelper();
            for (int i = 0; i < text.Length; i++)
            {
                float x0 = left + i * advance, x1 = x0 + advance;
                vh.AddQuad(new Vector3(x0, 0, 0), new Vector3(x0, fontSize, 0), new Vector3(x1, fontSize, 0), new Vector3(x1, 0, 0));
            }
            foreach (BaseMeshEffect effect in GetComponents<BaseMeshEffect>().Where(e => e.enabled)) effect.ModifyMesh(vh);
            characterLefts = vh.QuadLefts();
        }

        T[] GetComponents<T>() => gameObject.components.Where(c => !c.destroyed).OfType<T>().ToArray();
    }

    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier;
    }

    public class Button : UIBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
        public ColorBlock colors;

        // Listeners added at run time are not copied.
        internal override void Copied()
        {
            onClick = new UnityEvent();
        }
    }

    /// <summary>
    /// Here Shadow only holds its offset and adds nothing to the mesh, unlike Unity, where it is a
    /// BaseMeshEffect that draws an offset copy of the graphic's vertices.
    /// </summary>
    public class Shadow : UIBehaviour
    {
        public Vector2 effectDistance = new Vector2(1, -1);
    }

    /// <summary>
    /// The fit modes are stored but never applied in this stub, unlike Unity, where
    /// ContentSizeFitter resizes the RectTransform to the layout's preferred size.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        public FitMode horizontalFit;
        public FitMode verticalFit;
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> quads = new List<UIVertex>();

        public int currentVertCount => quads.Count;

        internal void AddQuad(params Vector3[] corners)
        {
            foreach (Vector3 corner in corners) quads.Add(new UIVertex { position = corner });
        }

        // Two triangles a quad: corners 0, 1, 2 and 2, 3, 0.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            for (int q = 0; q < quads.Count; q += 4)
                foreach (int k in new[] { 0, 1, 2, 2, 3, 0 }) stream.Add(quads[q + k]);
        }

        public void SetUIVertex(UIVertex vertex, int i) => quads[i] = vertex;

        internal float[] QuadLefts() => Enumerable.Range(0, quads.Count / 4).Select(q => quads[q * 4].position.x).ToArray();
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
