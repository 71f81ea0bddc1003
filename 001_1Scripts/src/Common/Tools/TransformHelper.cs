/*
 * Adjusts the local positions of this object and all its children, inactive ones included,
 * whenever the component is enabled, even in edit mode.
 */
using System;
using UnityEngine;

namespace HeroEditor.Common.Tools
{
   [ExecuteInEditMode]
   public class TransformHelper : MonoBehaviour
   {
      public bool ZeroZ;
      public bool RoundTransform;
      public int RoundTransformDigits = 3;
      
      public void OnEnable()
      {
         if (ZeroZ)
         {
            // Runs before rounding, so when both options are on, z ends as 0.
            foreach (var item in GetComponentsInChildren<Transform>(true))
            {
               item.localPosition = new Vector3(item.localPosition.x, item.localPosition.y, 0);
            }
         }

         if (RoundTransform)
         {
            // Rounds each axis to RoundTransformDigits decimal places. With 3 digits, 1.23456
            // becomes 1.235, and the result is cast back to float.
            foreach (var item in GetComponentsInChildren<Transform>(true))
            {
               item.localPosition = new Vector3(
                  (float)Math.Round(item.localPosition.x, RoundTransformDigits),
                  (float)Math.Round(item.localPosition.y, RoundTransformDigits),
                  (float)Math.Round(item.localPosition.z, RoundTransformDigits)
               );
            }
         }
      }
   }
}
