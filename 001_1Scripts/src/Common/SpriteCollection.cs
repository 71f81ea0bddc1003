/*
 * Holds lists of SpriteGroupEntry records as serialized fields on a component, one list per body
 * part and one per equipment slot. The component holds no logic that fills or reads these lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace HeroEditor.Common
{
    public class SpriteCollection : MonoBehaviour
    {
        /// <summary>
        /// Header attributes only group the fields in the Unity inspector; they do not change how
        /// the lists are stored.
        /// </summary>
        [Header("Where to find sprites?")]
        public List<string> ScanFolderTags;

        [Header("Body Parts")]
        public List<SpriteGroupEntry> Head;
        public List<SpriteGroupEntry> Ears;
        public List<SpriteGroupEntry> Hair;
        public List<SpriteGroupEntry> Eyebrows;
        public List<SpriteGroupEntry> Eyes;
        public List<SpriteGroupEntry> Mouth;
        public List<SpriteGroupEntry> Beard;
        public List<SpriteGroupEntry> Body;

        /// <summary>
        /// Melee weapons have separate lists for one-handed and two-handed sprites and for their
        /// trails, and firearms split the same way.
        /// </summary>
        [Header("Equipment")]
        public List<SpriteGroupEntry> Helmet;
        public List<SpriteGroupEntry> HelmetMask;
        public List<SpriteGroupEntry> Glasses;
        public List<SpriteGroupEntry> Mask;
        public List<SpriteGroupEntry> Armor;
        public List<SpriteGroupEntry> Cape;
        public List<SpriteGroupEntry> Back;
        public List<SpriteGroupEntry> MeleeWeapon1H;
        public List<SpriteGroupEntry> MeleeWeapon2H;
        public List<SpriteGroupEntry> MeleeWeaponTrail1H;
        public List<SpriteGroupEntry> MeleeWeaponTrail2H;
        public List<SpriteGroupEntry> Bow;
        public List<SpriteGroupEntry> Firearms1H;
        public List<SpriteGroupEntry> Firearms2H;
        public List<SpriteGroupEntry> Shield;
    }
}
