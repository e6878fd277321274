// Stand-in for UnityEngine.Renderer and SpriteRenderer (Unity rendering): what is drawn (sprite, colour,
// material) is kept for the host to show; nothing is rasterized.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        [NonSerialized] Material instanceMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        // As Unity's: the first access gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (instanceMaterial == null)
                {
                    instanceMaterial = m_Material != null ? new Material(m_Material) : new Material();
                    m_Material = instanceMaterial;
                }
                return instanceMaterial;
            }
            set
            {
                m_Material = value;
                instanceMaterial = value;
            }
        }

        public virtual Bounds bounds
        {
            // An empty box at the position in this stub, unlike Unity, where bounds enclose the
            // rendered geometry.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        // World-space box of the sprite: its local bounds scaled by the transform's world scale
        // (rotation is not applied); an empty box at the position when there is no sprite.
        public override Bounds bounds
        {
            get
            {
                if (m_Sprite == null)
                    return base.bounds;
                Vector3 scale = transform.lossyScale;
                Bounds local = m_Sprite.bounds;
                Vector3 worldSize = Vector3.Scale(local.size, scale);
                worldSize = new Vector3(Math.Abs(worldSize.x), Math.Abs(worldSize.y), Math.Abs(worldSize.z));
                return new Bounds(transform.position + Vector3.Scale(local.center, scale), worldSize);
            }
        }
    }
}
