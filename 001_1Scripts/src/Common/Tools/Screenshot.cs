/*
 * Pressing S saves a screen capture at SuperSize times the screen resolution into a new folder
 * named after the current second.
 */
using System;
using System.IO;
using HeroEditor.Common.Enums;
using UnityEngine;

namespace HeroEditor.Common.Tools
{
   public class Screenshot : MonoBehaviour
   {
      public int SuperSize = 1;
      public string Directory = "C:/Unity3D/HeroEditor/Screenshots";
      
      public string GetPath()
      {
         return $"{Directory}/{DateTime.Now:yyyyMMdd_HH-mm-ss}/Screenshot.png";
      }
      
      public void Update()
      {
         if (Input.GetKeyDown(KeyCode.S))
         {
            var path = GetPath();
            // Creates the timestamped folder first. Two presses within the same second target the
            // same file path.
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(path));
            ScreenCapture.CaptureScreenshot(path, SuperSize);
            Debug.Log($"Screenshot saved to {path}");
         }
      }
   }
}
