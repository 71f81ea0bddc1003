using System;
using HeroEditor.Common.Enums;
using Localization;
using UnityEngine;

namespace HeroEditor.Common
{
    /// <summary>
    /// Plays character animation for its weapon type.
    /// </summary>
    public class AnimationManager : MonoBehaviour
    {
        public CharacterBase Character;
        public Animator Animator;

        /// <summary>
        /// Restart animation for current weapon type. Layer 0 is base layer, then one layer for each weapon type.
        /// </summary>
        public void Reset()
        {
            foreach (WeaponType weaponType in Enum.GetValues(typeof(WeaponType)))
            {
                Animator.SetLayerWeight(1 + (int)weaponType, weaponType == Character.WeaponType ? 1 : 0);
            }

            Animator.SetBool(StringResources.GetString00(), false);
            Animator.SetFloat(StringResources.GetString01(), 1);
        }
    }
}
