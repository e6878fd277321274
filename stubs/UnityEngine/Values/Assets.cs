// Stand-in for UnityEngine asset types (Unity engine): Texture, Texture2D, Sprite, TextAsset, Material,
// AnimationClip and AssetBundle (a plain in-memory bundle); plain data objects made by the host or code.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        [NonSerialized] protected int textureWidth;
        [NonSerialized] protected int textureHeight;

        public virtual int width
        {
            get { return textureWidth; }
            set { textureWidth = value; }
        }

        public virtual int height
        {
            get { return textureHeight; }
            set { textureHeight = value; }
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            textureWidth = width;
            textureHeight = height;
        }

        // Takes the size of a PNG image from its header; other data is refused, as Unity refuses
        // data it cannot decode.
        public bool LoadImage(byte[] data)
        {
            byte[] signature = { 0x89, (byte)'P', (byte)'N', (byte)'G', 0x0D, 0x0A, 0x1A, 0x0A };
            // JPEG data, which Unity's LoadImage decodes, is refused here, and no pixels are kept,
            // only the width and height.
            if (data == null || data.Length < 24)
                return false;
            for (int i = 0; i < signature.Length; i++)
                if (data[i] != signature[i])
                    return false;
            textureWidth = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            textureHeight = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        [NonSerialized] Texture2D spriteTexture;
        [NonSerialized] Rect spriteRect;
        [NonSerialized] Vector2 spritePivot;
        [NonSerialized] float spritePixelsPerUnit;

        Sprite()
        {
        }

        // pivot is given relative to the rect (0..1), as Unity takes it.
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.spriteTexture = texture;
            sprite.spriteRect = rect;
            sprite.spritePivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
            sprite.spritePixelsPerUnit = pixelsPerUnit;
            return sprite;
        }

        public Texture2D texture
        {
            get { return spriteTexture; }
        }

        public Rect rect
        {
            get { return spriteRect; }
        }

        // In pixels from the rect's bottom-left corner.
        public Vector2 pivot
        {
            get { return spritePivot; }
        }

        public float pixelsPerUnit
        {
            get { return spritePixelsPerUnit; }
        }

        // In the sprite's local space (units), around the pivot.
        public Bounds bounds
        {
            get
            {
                Vector3 size = new Vector3(spriteRect.width / spritePixelsPerUnit, spriteRect.height / spritePixelsPerUnit, 0f);
                Vector3 center = new Vector3((spriteRect.width / 2f - spritePivot.x) / spritePixelsPerUnit, (spriteRect.height / 2f - spritePivot.y) / spritePixelsPerUnit, 0f);
                return new Bounds(center, size);
            }
        }
    }

    public class TextAsset : Object
    {
        [NonSerialized] string content;

        public TextAsset()
            : this("")
        {
        }

        public TextAsset(string text)
        {
            content = text ?? "";
        }

        public string text
        {
            get { return content; }
        }

        public byte[] bytes
        {
            get { return Encoding.UTF8.GetBytes(content); }
        }

        public override string ToString()
        {
            return content;
        }
    }

    public class Material : Object
    {
        [NonSerialized] Color materialColor = Color.white;

        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            materialColor = source.materialColor;
        }

        public Color color
        {
            get { return materialColor; }
            set { materialColor = value; }
        }
    }

    public class AnimationClip : Object
    {
        [NonSerialized] float clipLength;

        // Unity computes the length from the clip's curves; a stand-in clip is given it.
        public float length
        {
            get { return clipLength; }
            set { clipLength = value; }
        }
    }

    public class AssetBundle : Object
    {
        [NonSerialized] readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public AssetBundle(IDictionary<string, Object> contents)
        {
            foreach (KeyValuePair<string, Object> entry in contents)
                assets[entry.Key] = entry.Value;
        }

        public bool Contains(string name)
        {
            return assets.ContainsKey(name);
        }

        public Object LoadAsset(string name, Type type)
        {
            Object asset;
            if (assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset))
                return asset;
            return null;
        }
    }
}
