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
        /// Null until the first Reset, so the first Update always differs from any weapon type and
        /// triggers a Reset.
        /// </summary>
        private WeaponType? _weaponType;

        /// <summary>
        /// The animation follows the weapon type from the first frame and whenever it changes (a load included).
        /// </summary>
        private void Update()
        {
            if (_weaponType != Character.WeaponType)
            {
                Reset();
            }
        }

        /// <summary>
        /// Restart animation for current weapon type. Layer 0 is base layer, then one layer for each weapon type.
        /// </summary>
        public void Reset()
        {
            _weaponType = Character.WeaponType;

            foreach (WeaponType weaponType in Enum.GetValues(typeof(WeaponType)))
            {
                // Layer index is 1 plus the enum's integer value, so WeaponType values must stay
                // in the animator's layer order. Only the current type gets weight 1; every other
                // layer gets 0.
                Animator.SetLayerWeight(1 + (int)weaponType, weaponType == Character.WeaponType ? 1 : 0);
            }

            Animator.SetBool(StringResources.GetString00(), false);
            Animator.SetFloat(StringResources.GetString01(), 1);
        }
    }
}
