using HeroEditor.Common;
using HeroEditor.Common.Enums;
using UnityEngine;

namespace Assets.HeroEditor.Common.CharacterScripts
{
    /// <summary>
    /// Character used in game.
    /// </summary>
    public class Character : CharacterBase
    {
        public Animator Animator;

        // Melee weapon type to switch back to from bow
        private WeaponType _meleeWeaponType = WeaponType.Melee1H;

        /// <summary>
        /// Switch between melee weapon and bow. Call Initialize() after.
        /// </summary>
        public void SwitchWeapon()
        {
            if (WeaponType == WeaponType.Bow)
            {
                WeaponType = _meleeWeaponType;
            }
            else
            {
                // Remember the melee type being left so the next switch back from bow restores it
                // instead of the default one-handed type.
                _meleeWeaponType = WeaponType;
                WeaponType = WeaponType.Bow;
            }
        }
    }
}
