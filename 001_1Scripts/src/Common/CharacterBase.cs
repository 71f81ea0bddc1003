/*
 * Holds a sprite for each body part and equipment slot, plus the renderers that show them, and
 * Initialize copies the sprites onto the renderers. Single slots go straight to their renderer.
 * The list slots (Body, Armor, Bow, Firearms) are matched to their renderers by name through
 * MapSprites. WeaponType decides which weapon slots are shown, and HairMaskType decides which
 * sprite masks the hair. Changing a field shows nothing until Initialize runs again.
 */
using System.Collections.Generic;
using System.Linq;
using HeroEditor.Common.Enums;
using UnityEngine;

namespace HeroEditor.Common
{
    /// <summary>
    /// Character parts and the renderers that show them.
    /// </summary>
    public abstract class CharacterBase : MonoBehaviour
    {
        [Header("Body Parts")]
        public Sprite Head;
        public Sprite Ears;
        public Sprite Hair;
        public Sprite Eyebrows;
        public Sprite Eyes;
        public Sprite Mouth;
        public Sprite Beard;
        public List<Sprite> Body = new List<Sprite>();

        [Header("Equipment")]
        public Sprite Helmet;
        /// <summary>
        /// HelmetMask has no renderer of its own; Initialize uses it only as the hair mask sprite
        /// when HairMaskType is HelmetMask.
        /// </summary>
        public Sprite HelmetMask;
        public Sprite Glasses;
        public Sprite Mask;
        public List<Sprite> Armor = new List<Sprite>();
        public Sprite Cape;
        public Sprite Back;
        public Sprite PrimaryMeleeWeapon;
        public Sprite SecondaryMeleeWeapon;
        public Sprite Shield;
        public List<Sprite> Bow = new List<Sprite>();
        public List<Sprite> Firearms = new List<Sprite>();

        [Header("Settings")]
        public HairMaskType HairMaskType;
        /// <summary>
        /// Besides Initialize, AnimationManager reads this every frame and switches animator layers
        /// when it changes.
        /// </summary>
        public WeaponType WeaponType;

        [Header("Renderers")]
        public SpriteRenderer HeadRenderer;
        public SpriteRenderer EarsRenderer;
        public SpriteRenderer HairRenderer;
        public SpriteRenderer EyebrowsRenderer;
        public List<SpriteRenderer> EyesRenderers;
        public SpriteRenderer MouthRenderer;
        public SpriteRenderer BeardRenderer;
        public List<SpriteRenderer> BodyRenderers;
        public SpriteRenderer HelmetRenderer;
        public SpriteRenderer GlassesRenderer;
        public SpriteRenderer MaskRenderer;
        public List<SpriteRenderer> ArmorRenderers;
        public SpriteRenderer CapeRenderer;
        public SpriteRenderer BackRenderer;
        public SpriteRenderer PrimaryMeleeWeaponRenderer;
        public SpriteRenderer SecondaryMeleeWeaponRenderer;
        public SpriteRenderer PrimaryMeleeWeaponTrailRenderer;
        public SpriteRenderer SecondaryMeleeWeaponTrailRenderer;
        public SpriteRenderer ShieldRenderer;
        public List<SpriteRenderer> BowRenderers;
        public List<SpriteRenderer> FirearmsRenderers;
        public SpriteMask HairMask;

        /// <summary>
        /// Build or rebuild character renderers from its parts.
        /// </summary>
        public void Initialize()
        {
            // Every renderer field must be assigned, or Initialize throws NullReferenceException;
            // a null sprite only leaves that renderer empty.
            HeadRenderer.sprite = Head;
            EarsRenderer.sprite = Ears;
            HairRenderer.sprite = Hair;
            EyebrowsRenderer.sprite = Eyebrows;
            // Eyes is one sprite shown on every eye renderer.
            EyesRenderers.ForEach(x => x.sprite = Eyes);
            MouthRenderer.sprite = Mouth;
            BeardRenderer.sprite = Beard;
            MapSprites(BodyRenderers, Body);
            HelmetRenderer.sprite = Helmet;
            GlassesRenderer.sprite = Glasses;
            MaskRenderer.sprite = Mask;
            MapSprites(ArmorRenderers, Armor);
            CapeRenderer.sprite = Cape;
            BackRenderer.sprite = Back;

            // Show only the weapons of current weapon type
            var melee = WeaponType == WeaponType.Melee1H || WeaponType == WeaponType.Melee2H || WeaponType == WeaponType.MeleePaired;
            var firearms = WeaponType == WeaponType.Firearms1H || WeaponType == WeaponType.Firearms2H || WeaponType == WeaponType.FirearmsPaired;

            // Example: with Melee2H only the primary melee weapon is shown. The secondary appears
            // only for MeleePaired, and the shield only with Melee1H or Firearms1H.
            PrimaryMeleeWeaponRenderer.sprite = melee ? PrimaryMeleeWeapon : null;
            SecondaryMeleeWeaponRenderer.sprite = WeaponType == WeaponType.MeleePaired ? SecondaryMeleeWeapon : null;
            ShieldRenderer.sprite = WeaponType == WeaponType.Melee1H || WeaponType == WeaponType.Firearms1H ? Shield : null;
            // An empty list makes MapSprites clear every bow renderer, so the bow is hidden while
            // the Bow list itself is kept.
            MapSprites(BowRenderers, WeaponType == WeaponType.Bow ? Bow : new List<Sprite>());
            MapSprites(FirearmsRenderers, firearms ? Firearms : new List<Sprite>());

            // Hide hair under helmet or head
            switch (HairMaskType)
            {
                // A HairMaskType not listed in these cases leaves HairMask.sprite as it was.
                case HairMaskType.None:
                    HairMask.sprite = null;
                    break;
                case HairMaskType.HelmetMask:
                    HairMask.sprite = HelmetMask;
                    break;
                case HairMaskType.HeadMask:
                    HairMask.sprite = Head;
                    break;
            }

            // Any mask type other than None shows the hair only inside the mask sprite.
            HairRenderer.maskInteraction = HairMaskType == HairMaskType.None ? SpriteMaskInteraction.None : SpriteMaskInteraction.VisibleInsideMask;
        }

        /// <summary>
        /// Gives each renderer the one sprite whose name equals the renderer's object name, or null
        /// when none does; null entries are skipped and list order does not matter. Example:
        /// renderers Torso and Pelvis with sprites [Torso] give Torso its sprite and leave Pelvis
        /// empty. Two sprites with the same name make SingleOrDefault throw
        /// InvalidOperationException.
        /// </summary>
        private static void MapSprites(List<SpriteRenderer> renderers, List<Sprite> sprites)
        {
            foreach (var renderer in renderers)
            {
                renderer.sprite = sprites.SingleOrDefault(x => x != null && x.name == renderer.name);
            }
        }
    }
}
