/*
 * Renders the attached camera offscreen at a fixed Width by Height into an ARGB32 texture, keeping
 * the alpha channel. It then writes the result as PNG to a timestamped folder when S is pressed,
 * or when Capture is called with a path.
 */
using System;
using System.IO;
using UnityEngine;

namespace HeroEditor.Common.Tools
{
    [RequireComponent(typeof(Camera))]
    public class ScreenshotTransparent : MonoBehaviour
    {
        public int Width = 1920;
        public int Height = 1280;
        public string Directory = "C:/Unity3D/HeroEditor/Screenshots";

        public string GetPath()
        {
            return $"{Directory}/{DateTime.Now:yyyyMMdd_HH-mm-ss}/Screenshot-Transparent.png";
        }

        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.S))
            {
                Capture(GetPath());
            }
        }

        public void Capture(string path)
        {
            var camera = GetComponent<Camera>();
            // The render texture uses a 24-bit depth buffer, so depth testing still works during
            // the offscreen render.
            var rt = new RenderTexture(Width, Height, 24);
            var tex = new Texture2D(Width, Height, TextureFormat.ARGB32, false);
            camera.targetTexture = rt;
            camera.Render();
            RenderTexture.active = rt;
            tex.ReadPixels(new Rect(0, 0, Width, Height), 0, 0);
            // Clearing targetTexture returns the camera to normal rendering, and clearing the
            // active texture undoes the earlier redirect before rt is destroyed.
            camera.targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);

            var data = tex.EncodeToPNG();
            Destroy(tex);
            var dir = new FileInfo(path).Directory;

            // FileInfo.Directory is null only for a root path. In that case nothing is written and
            // no message is logged.
            if (dir == null)
            {
                return;
            }

            dir.Create();
            File.WriteAllBytes(path, data);
            Debug.Log($"Screenshot saved to {path}");
        }
    }
}
