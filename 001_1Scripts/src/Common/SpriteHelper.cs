/*
 * Produces a readable Texture2D copy of a sprite, even when its source texture cannot be read on
 * the CPU. The copy is routed through a render texture, then the sprite's trimmed pixel block is
 * placed back onto a transparent canvas of the sprite's full rect.
 */
using UnityEngine;

namespace HeroEditor.Common
{
    public static class SpriteHelper
    {
        public static Texture2D CopyNotReadableSprite(Sprite sprite)
        {
            var t1 = new Texture2D(sprite.texture.width, sprite.texture.height);
            // A GPU blit into a temporary render texture makes the pixels readable without needing
            // CPU access to the source texture.
            var rt = RenderTexture.GetTemporary(sprite.texture.width, sprite.texture.height, 0, RenderTextureFormat.Default, RenderTextureReadWrite.Linear);

            Graphics.Blit(sprite.texture, rt);
            // ReadPixels reads from the active render texture, so rt must be active before that
            // call. The active target is reset and the texture released right after.
            RenderTexture.active = rt;

            t1.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
            t1.Apply();
            RenderTexture.active = null;
            RenderTexture.ReleaseTemporary(rt);

            // The canvas takes the sprite's full rect size. For example, with a 64x64 rect and a
            // 40x30 textureRect at offset (12,10), the canvas is 64x64, cleared to transparent,
            // with the 40x30 block written at (12,10).
            var target = new Texture2D((int)sprite.rect.width, (int)sprite.rect.height);
            var colors = t1.GetPixels((int)sprite.textureRect.x, (int)sprite.textureRect.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height);

            // The full-atlas copy is only needed for the crop, so it is destroyed at once. The
            // returned target belongs to the caller.
            Object.Destroy(t1);

            ClearTexture(target);
            target.SetPixels((int)sprite.textureRectOffset.x, (int)sprite.textureRectOffset.y, (int)sprite.textureRect.width, (int)sprite.textureRect.height, colors);
            target.Apply();

            return target;
        }

        /// <summary>
        /// Fills every pixel with transparent black, then uploads the change with Apply.
        /// </summary>
        public static void ClearTexture(Texture2D texture)
        {
            var clear = new Color[texture.width * texture.height];
            var color = Color.clear;

            for (var i = 0; i < clear.Length; i++)
            {
                clear[i] = color;
            }

            texture.SetPixels(clear);
            texture.Apply();
        }
    }
}
