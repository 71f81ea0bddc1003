/*
 * Abstract Unity component that runs a character editor UI: it fills dropdowns from a
 * SpriteCollection, writes the chosen sprites into a CharacterBase, and recolors that character's
 * renderers through palettes. Start initializes the character and calls UpdateSpriteGroups, which
 * rebuilds the dropdowns of whichever grid is active. Each dropdown's listener maps the picked
 * index to a SpriteGroupEntry, applies it through an On...Changed handler, re-initializes the
 * character and then refreshes the info button and materials. The weapon handlers reset
 * conflicting weapon dropdowns and set WeaponType before resetting the AnimationManager.
 * OpenPalette(string) stores the target renderers in _paletteTargets, and PickColor then colors
 * them, so OpenPalette must run first; subclasses supply saving, loading, firearm building and
 * palette display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using HeroEditor.Common.Enums;
using Localization;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HeroEditor.Common
{
    /// <summary>
    /// A component to make easy use of character sprite collection.
    /// </summary>
    public abstract class CharacterEditorBase : MonoBehaviour
    {
        /// <summary>
        /// Every dropdown takes its entries from this collection, and the chosen sprites are
        /// written into Character.
        /// </summary>
        public SpriteCollection SpriteCollection;
        /// <summary>
        /// Reset after every weapon change, once the new WeaponType is set.
        /// </summary>
        public AnimationManager AnimationManager;
        public CharacterBase Character;

        [Header("UI")]
        public GameObject Editor;
        /// <summary>
        /// GetPalette shows SkinPalette for three target keys and CommonPalette for all others;
        /// ClosePalette hides both and shows Editor again.
        /// </summary>
        public GameObject CommonPalette;
        public GameObject SkinPalette;
        /// <summary>
        /// UpdateDropdown rebuilds each of these dropdowns. It expects an EventTrigger on the
        /// dropdown and may find an info button under the dropdown's parent, whose name also serves
        /// as the color target key.
        /// </summary>
        public Dropdown HeadDropdown;
        public Dropdown EarsDropdown;
        public Dropdown HairDropdown;
        public Dropdown HairMaskDropdown;
        public Dropdown EyebrowsDropdown;
        public Dropdown EyesDropdown;
        public Dropdown MouthDropdown;
        public Dropdown BeardDropdown;
        public Dropdown BodyDropdown;
        public Dropdown HelmetDropdown;
        public Dropdown GlassesDropdown;
        public Dropdown MaskDropdown;
        public Dropdown ArmorDropdown;
        public Dropdown ArmorArmLDropdown;
        public Dropdown ArmorArmRDropdown;
        public Dropdown ArmorForearmLDropdown;
        public Dropdown ArmorForearmRDropdown;
        public Dropdown ArmorHandLDropdown;
        public Dropdown ArmorHandRDropdown;
        public Dropdown ArmorFingerDropdown;
        public Dropdown ArmorSleeveRDropdown;
        public Dropdown ArmorLegDropdown;
        public Dropdown ArmorPelvisDropdown;
        public Dropdown ArmorShinDropdown;
        public Dropdown ArmorTorsoDropdown;
        public Dropdown UpperArmorDropdown;
        public Dropdown LowerArmorDropdown;
        public Dropdown GlovesDropdown;
        public Dropdown BootsDropdown;
        public Dropdown CapeDropdown;
        public Dropdown BackDropdown;
        /// <summary>
        /// CleanDropdowns resets these seven weapon and shield dropdowns to index 0 when a
        /// conflicting weapon is chosen.
        /// </summary>
        public Dropdown MeleeWeapon1HDropdown;
        public Dropdown MeleeWeaponPairedDropdown;
        public Dropdown MeleeWeapon2HDropdown;
        public Dropdown BowDropdown;
        public Dropdown Firearms1HDropdown;
        public Dropdown Firearms2HDropdown;
        public Dropdown ShieldDropdown;
        /// <summary>
        /// Start makes these interactable only when running inside the Unity editor.
        /// </summary>
        public List<Button> EditorOnlyButtons;

        [Header("Grids")]
        public GameObject Grid;
        public GameObject GridArmorParts;

        [Header("Materials")]
        public Material DefaultMaterial;

        public Material EquipmentPaintMaterial;

        [Header("Debug")]
        public bool ForcePaint;

        // Currently selected palette
        private List<SpriteRenderer> _paletteTargets;

        #region Abstract methods

        /// <summary>
        /// Save a character.
        /// </summary>
        public abstract void Save(string path);

        /// <summary>
        /// Load a character.
        /// </summary>
        public abstract void Load(string path);

        /// <summary>
        /// Called after Character.Firearms holds the entry's sprites. The entry is null when the
        /// firearm is cleared, and Firearms is then an empty list.
        /// </summary>
        protected abstract void BuildFirearms(SpriteGroupEntry entry);
        /// <summary>
        /// Receives the palette object chosen by GetPalette and the current color of the first
        /// target renderer as the starting color.
        /// </summary>
        protected abstract void OpenPalette(GameObject palette, Color selected);

        #endregion

        /// <summary>
        /// Build or rebuild sprites for a character.
        /// </summary>
        public void Start()
        {
            // The character is initialized before the dropdowns read its current sprites to pick
            // their selected options.
            Character.Initialize();
            UpdateSpriteGroups();
            EditorOnlyButtons.ForEach(x => x.interactable = Application.isEditor);
        }

        /// <summary>
        /// Open color palette dialog.
        /// </summary>
        /// <param name="target"></param>
        public void OpenPalette(string target)
        {
            // The list is kept for PickColor. The first renderer's color seeds the palette, so the
            // target must resolve to a non-empty list.
            _paletteTargets = GetColorSpriteRenderers(target);
            OpenPalette(GetPalette(target), _paletteTargets[0].color);
        }

        /// <summary>
        /// Close all palettes.
        /// </summary>
        public void ClosePalette()
        {
            // Both palettes are hidden whichever one is open, and the editor panel comes back.
            CommonPalette.SetActive(false);
            SkinPalette.SetActive(false);
            Editor.SetActive(true);
        }

        /// <summary>
        /// Reset current character to default.
        /// </summary>
        public void Reset()
        {
            // Armor is emptied, but Bow and Firearms keep their slot count with each slot set to
            // null. Head, body and face sprites are left as they are.
            Character.Armor.Clear();
            for (var i = 0; i < Character.Bow.Count; i++) Character.Bow[i] = null;
            for (var i = 0; i < Character.Firearms.Count; i++) Character.Firearms[i] = null;

            // The chained assignment sets all seven equipment slots to null in one statement.
            Character.Helmet = Character.HelmetMask = Character.Cape = Character.Back = Character.PrimaryMeleeWeapon = Character.SecondaryMeleeWeapon = Character.Shield = null;
            // Re-initializing and rebuilding the dropdowns makes the UI show the cleared
            // equipment.
            Character.Initialize();
            UpdateSpriteGroups();
        }

        /// <summary>
        /// Flip the character by X axis.
        /// </summary>
        public void Flip()
        {
            var scale = Character.transform.localScale;

            // Negating the X scale mirrors the character. A second call restores it, for example 1
            // becomes -1 and then 1 again.
            scale.x *= -1;
            Character.transform.localScale = scale;
        }

        /// <summary>
        /// Load parts dependencies from a given character.
        /// </summary>
        public void Load(CharacterBase character)
        {
            // A null source character is rejected with an exception before any field is copied.
            if (character == null) throw new Exception(StringResources.GetString02());

            // Reset sprite lists
            Character.Head = character.Head;
            // ToList gives this character its own list objects, so later edits here do not change
            // the source character's Body, Armor, Bow or Firearms lists.
            Character.Body = character.Body.ToList();
            Character.Ears = character.Ears;
            Character.Hair = character.Hair;
            Character.HairMaskType = character.HairMaskType;
            Character.Eyebrows = character.Eyebrows;
            Character.Eyes = character.Eyes;
            Character.Mouth = character.Mouth;
            Character.Beard = character.Beard;
            Character.Helmet = character.Helmet;
            Character.HelmetMask = character.HelmetMask;
            Character.Glasses = character.Glasses;
            Character.Mask = character.Mask;
            Character.Armor = character.Armor.ToList();
            Character.PrimaryMeleeWeapon = character.PrimaryMeleeWeapon;
            Character.SecondaryMeleeWeapon = character.SecondaryMeleeWeapon;
            Character.Cape = character.Cape;
            Character.Back = character.Back;
            Character.Shield = character.Shield;
            Character.Bow = character.Bow.ToList();
            Character.Firearms = character.Firearms.ToList();
            // The first Initialize runs before the color copy, which compares the sprites now on
            // this character's renderers.
            Character.Initialize();

            // Colors
            foreach (var renderer in Character.GetComponentsInChildren<SpriteRenderer>(true).Where(x => x.sprite != null))
            {
                foreach (var loaded in character.GetComponentsInChildren<SpriteRenderer>(true))
                {
                    if (renderer.sprite == loaded.sprite)
                    {
                        renderer.color = loaded.color;
                    }
                }
            }

            // WeaponType is copied last, and the character is initialized again so the weapon
            // setup applies, then the dropdowns are rebuilt to show the loaded parts.
            Character.WeaponType = character.WeaponType;
            Character.Initialize();
            UpdateSpriteGroups();
        }

        public void Navigate(string url)
        {
            // The URL is handed to Unity, which opens it with the platform's default handler.
            Application.OpenURL(url);
        }

        public void PickColor(Color color)
        {
            // Colors every renderer of the target last chosen in OpenPalette(string). Before that
            // call the list is null.
            _paletteTargets.ForEach(x => x.color = color);
        }

        public void SwitchToArmorParts()
        {
            // Each grid's active state is flipped. If exactly one starts active, the two swap.
            Grid.SetActive(!Grid.activeSelf);
            GridArmorParts.SetActive(!GridArmorParts.activeSelf);
            // Only the grid that is now active gets its dropdowns rebuilt.
            UpdateSpriteGroups();

            // The weapon and shield renderers are faded to alpha 0.25 while the armor parts grid
            // is shown, and set back to opaque white when the main grid returns.
            var renderers = new List<SpriteRenderer> { Character.PrimaryMeleeWeaponRenderer, Character.SecondaryMeleeWeaponRenderer, Character.ShieldRenderer };

            renderers.AddRange(Character.BowRenderers);
            renderers.AddRange(Character.FirearmsRenderers);
            renderers.ForEach(UpdateRenderer);
        }

        public void SetHairMask()
        {
            // The dropdown index is passed on as the HairMaskType value.
            OnHairMaskChanged(HairMaskDropdown.value);
        }

        private void OnHairMaskChanged(int value)
        {
            // The cast assumes the dropdown's option order matches the enum values.
            // UpdateSpriteGroups writes the value back with the same mapping.
            Character.HairMaskType = (HairMaskType)value;
            Character.Initialize();
        }

        private void UpdateSpriteGroups()
        {
            // The two grid blocks are checked separately, so both sets are rebuilt if both grids
            // are active.
            if (Grid.activeSelf)
            {
                UpdateDropdown(HeadDropdown, SpriteCollection.Head, Character.Head, x => Character.Head = Sprite(x));
                UpdateDropdown(EarsDropdown, SpriteCollection.Ears, Character.Ears, x => Character.Ears = Sprite(x));
                UpdateDropdown(HairDropdown, SpriteCollection.Hair, Character.Hair, x => Character.Hair = Sprite(x));
                UpdateDropdown(EyebrowsDropdown, SpriteCollection.Eyebrows, Character.Eyebrows, x => Character.Eyebrows = Sprite(x));
                UpdateDropdown(EyesDropdown, SpriteCollection.Eyes, Character.Eyes, x => Character.Eyes = Sprite(x));
                UpdateDropdown(MouthDropdown, SpriteCollection.Mouth, Character.Mouth, x => Character.Mouth = Sprite(x));
                UpdateDropdown(BeardDropdown, SpriteCollection.Beard, Character.Beard, x => Character.Beard = Sprite(x));
                // Body and Armor are lists. The current option is found from their first sprite,
                // and picking an entry replaces the whole list with that entry's sprites.
                UpdateDropdown(BodyDropdown, SpriteCollection.Body, Character.Body.FirstOrDefault(), x => Character.Body = Sprites(x));
                // A helmet choice also updates the helmet mask through OnHelmetChanged.
                UpdateDropdown(HelmetDropdown, SpriteCollection.Helmet, Character.Helmet, x => OnHelmetChanged(x));
                UpdateDropdown(GlassesDropdown, SpriteCollection.Glasses, Character.Glasses, x => Character.Glasses = Sprite(x));
                UpdateDropdown(MaskDropdown, SpriteCollection.Mask, Character.Mask, x => Character.Mask = Sprite(x));
                UpdateDropdown(ArmorDropdown, SpriteCollection.Armor, Character.Armor.FirstOrDefault(), x => Character.Armor = Sprites(x));
                UpdateDropdown(CapeDropdown, SpriteCollection.Cape, Character.Cape, x => Character.Cape = Sprite(x));
                UpdateDropdown(BackDropdown, SpriteCollection.Back, Character.Back, x => Character.Back = Sprite(x));
                // The 1H and 2H dropdowns both show PrimaryMeleeWeapon. The paired dropdown lists
                // the same 1H entries but writes SecondaryMeleeWeapon.
                UpdateDropdown(MeleeWeapon1HDropdown, SpriteCollection.MeleeWeapon1H, Character.PrimaryMeleeWeapon, x => OnPrimaryMeleeWeapon1hChanged(x));
                UpdateDropdown(MeleeWeapon2HDropdown, SpriteCollection.MeleeWeapon2H, Character.PrimaryMeleeWeapon, x => OnPrimaryMeleeWeapon2hChanged(x));
                UpdateDropdown(MeleeWeaponPairedDropdown, SpriteCollection.MeleeWeapon1H, Character.SecondaryMeleeWeapon, x => OnSecondaryMeleeWeaponChanged(x));
                UpdateDropdown(BowDropdown, SpriteCollection.Bow, Character.Bow.FirstOrDefault(), x => OnBowChanged(x));
                // Both firearm dropdowns use the first firearm sprite as their selection, or null
                // when the list is empty.
                UpdateDropdown(Firearms1HDropdown, SpriteCollection.Firearms1H, Character.Firearms.Any() ? Character.Firearms[0] : null, x => OnFirearms1HChanged(x));
                UpdateDropdown(Firearms2HDropdown, SpriteCollection.Firearms2H, Character.Firearms.Any() ? Character.Firearms[0] : null, x => OnFirearms2HChanged(x));
                UpdateDropdown(ShieldDropdown, SpriteCollection.Shield, Character.Shield, x => OnShieldChanged(x));
            }

            if (GridArmorParts.activeSelf)
            {
                // Each armor-part dropdown lists all armor entries. Its current option is the
                // entry containing the armor sprite whose name equals that part's name.
                UpdateDropdown(UpperArmorDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString03()), x => OnUpperArmorChanged(x));
                UpdateDropdown(LowerArmorDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString04()), x => OnLowerArmorChanged(x));
                UpdateDropdown(GlovesDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString05()), x => OnGlovesChanged(x));
                UpdateDropdown(BootsDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString06()), x => OnBootsChanged(x));
                UpdateDropdown(ArmorArmLDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString07()), x => OnArmorArmLChanged(x));
                UpdateDropdown(ArmorArmRDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString08()), x => OnArmorArmRChanged(x));
                UpdateDropdown(ArmorForearmLDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString09()), x => OnArmorForearmLChanged(x));
                UpdateDropdown(ArmorForearmRDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString10()), x => OnArmorForearmRChanged(x));
                UpdateDropdown(ArmorHandLDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString05()), x => OnArmorHandLChanged(x));
                UpdateDropdown(ArmorHandRDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString11()), x => OnArmorHandRChanged(x));
                UpdateDropdown(ArmorFingerDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString12()), x => OnArmorFingerChanged(x));
                UpdateDropdown(ArmorSleeveRDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString13()), x => OnArmorSleeveRChanged(x));
                UpdateDropdown(ArmorLegDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString14()), x => OnArmorLegChanged(x));
                UpdateDropdown(ArmorPelvisDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString04()), x => OnArmorPelvisChanged(x));
                UpdateDropdown(ArmorShinDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString06()), x => OnArmorShinChanged(x));
                UpdateDropdown(ArmorTorsoDropdown, SpriteCollection.Armor, FindArmorPart(StringResources.GetString03()), x => OnArmorTorsoChanged(x));
            }

            // The hair mask dropdown is synced to the character without going through
            // UpdateDropdown.
            HairMaskDropdown.value = (int)Character.HairMaskType;
            HairMaskDropdown.RefreshShownValue();
        }

        private void OnHelmetChanged(SpriteGroupEntry entry)
        {
            Character.Helmet = Sprite(entry);
            // The mask is the HelmetMask entry with the same Collection and Name as the chosen
            // helmet. It is null when the helmet is cleared or no match exists.
            Character.HelmetMask = SpriteFromSameAs(SpriteCollection.HelmetMask, entry);
        }

        private void OnUpperArmorChanged(SpriteGroupEntry entry)
        {
            // Clearing removes every armor sprite with any of these nine names. A choice sets each
            // of the same nine names through SetArmorPart, which replaces, adds or removes one
            // sprite per name.
            if (entry == null)
            {
                // The nine names are the part names of the arm, forearm, hand, finger, sleeve and
                // torso dropdowns.
                string[] parts = { StringResources.GetString07(), StringResources.GetString08(), StringResources.GetString12(), StringResources.GetString09(), StringResources.GetString10(), StringResources.GetString05(), StringResources.GetString11(), StringResources.GetString13(), StringResources.GetString03() };

                foreach (var part in parts)
                {
                    Character.Armor.RemoveAll(x => x.name == part);
                }
            }
            else
            {
                SetArmorPart(StringResources.GetString07(), entry);
                SetArmorPart(StringResources.GetString08(), entry);
                SetArmorPart(StringResources.GetString12(), entry);
                SetArmorPart(StringResources.GetString09(), entry);
                SetArmorPart(StringResources.GetString10(), entry);
                SetArmorPart(StringResources.GetString05(), entry);
                SetArmorPart(StringResources.GetString11(), entry);
                SetArmorPart(StringResources.GetString13(), entry);
                SetArmorPart(StringResources.GetString03(), entry);
            }
        }

        private void OnLowerArmorChanged(SpriteGroupEntry entry)
        {
            if (entry == null)
            {
                // The three names are the ones the leg, pelvis and shin dropdowns use.
                string[] parts = { StringResources.GetString14(), StringResources.GetString04(), StringResources.GetString06() };

                foreach (var part in parts)
                {
                    Character.Armor.RemoveAll(x => x.name == part);
                }
            }
            else
            {
                SetArmorPart(StringResources.GetString14(), entry);
                SetArmorPart(StringResources.GetString04(), entry);
                SetArmorPart(StringResources.GetString06(), entry);
            }
        }

        private void OnGlovesChanged(SpriteGroupEntry entry)
        {
            // Gloves cover the part names also edited by the left hand, right hand and finger
            // dropdowns.
            SetArmorParts(entry, StringResources.GetString05(), StringResources.GetString11(), StringResources.GetString12());
        }

        private void OnBootsChanged(SpriteGroupEntry entry)
        {
            // Boots and the shin dropdown use the same part name, so both edit the same armor
            // sprite.
            SetArmorParts(entry, StringResources.GetString06());
        }

        private void OnArmorArmLChanged(SpriteGroupEntry entry)
        {
            // Each single-part handler replaces, adds or removes only the armor sprite with its
            // own name, taken from the chosen entry.
            SetArmorParts(entry, StringResources.GetString07());
        }

        private void OnArmorArmRChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString08());
        }

        private void OnArmorForearmLChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString09());
        }

        private void OnArmorForearmRChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString10());
        }

        private void OnArmorHandLChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString05());
        }

        private void OnArmorHandRChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString11());
        }

        private void OnArmorFingerChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString12());
        }

        private void OnArmorSleeveRChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString13());
        }

        private void OnArmorLegChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString14());
        }

        private void OnArmorPelvisChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString04());
        }

        private void OnArmorShinChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString06());
        }

        private void OnArmorTorsoChanged(SpriteGroupEntry entry)
        {
            SetArmorParts(entry, StringResources.GetString03());
        }

        private Sprite FindArmorPart(string sprite)
        {
            // At most one armor sprite may carry a given name. If two share it, SingleOrDefault
            // throws.
            return Character.Armor.SingleOrDefault(x => x.name == sprite);
        }

        /// <summary>
        /// Remove old part if given entry is null.
        /// Replace old part if given entry is not null.
        /// </summary>
        private void SetArmorPart(string part, SpriteGroupEntry entry)
        {
            // The replacement is the sprite in the entry named after the part. It is null when the
            // entry is null or has no sprite of that name.
            var replacement = entry == null ? null : entry.Sprites.SingleOrDefault(x => x.name == part);

            // Only the first slot whose sprite has that name is changed, and null slots are
            // skipped. If the entry lacks the part, that slot is removed; otherwise it is replaced
            // in place, so the list order is kept.
            for (var i = 0; i < Character.Armor.Count; i++)
            {
                if (Character.Armor[i] != null && Character.Armor[i].name == part)
                {
                    if (replacement == null)
                    {
                        Character.Armor.RemoveAt(i);
                    }
                    else
                    {
                        Character.Armor[i] = replacement;
                    }

                    // Returning here stops a second copy from being appended after an existing
                    // slot was handled.
                    return;
                }
            }

            // If no slot matched, the part is appended when the entry has it. A missing part with
            // no slot leaves Armor unchanged.
            if (replacement != null)
            {
                Character.Armor.Add(replacement);
            }
        }

        /// <summary>
        /// The params array lets a handler update one part name or several with the same entry.
        /// </summary>
        private void SetArmorParts(SpriteGroupEntry entry, params string[] parts)
        {
            foreach (var part in parts)
            {
                SetArmorPart(part, entry);
            }
        }

        private void OnPrimaryMeleeWeapon1hChanged(SpriteGroupEntry entry)
        {
            // Choosing a weapon resets every other weapon dropdown except 1H, paired and shield,
            // so a one-handed weapon can sit with a paired weapon or a shield. Setting a value
            // fires those dropdowns' handlers with a null entry, and they run before this handler
            // sets its own state.
            if (entry != null) CleanDropdowns(MeleeWeapon1HDropdown, MeleeWeaponPairedDropdown, ShieldDropdown);
            Character.PrimaryMeleeWeapon = Sprite(entry);
            // A paired setup stays MeleePaired, and any other type becomes Melee1H. For example,
            // after choosing a paired secondary, changing the primary keeps MeleePaired.
            Character.WeaponType = Character.WeaponType == WeaponType.MeleePaired ? WeaponType.MeleePaired : WeaponType.Melee1H;
            // The trail is built after WeaponType is set, because BuildTrail picks the 1H or 2H
            // trail group from it.
            BuildTrail(Character.PrimaryMeleeWeaponTrailRenderer, entry);
            AnimationManager.Reset();
        }

        private void OnPrimaryMeleeWeapon2hChanged(SpriteGroupEntry entry)
        {
            // A two-handed weapon clears every other weapon dropdown, including the shield.
            if (entry != null) CleanDropdowns(MeleeWeapon2HDropdown);
            Character.PrimaryMeleeWeapon = Sprite(entry);
            Character.WeaponType = WeaponType.Melee2H;
            BuildTrail(Character.PrimaryMeleeWeaponTrailRenderer, entry);
            AnimationManager.Reset();
        }

        private void OnSecondaryMeleeWeaponChanged(SpriteGroupEntry entry)
        {
            // A paired weapon keeps the 1H and paired dropdowns and clears the 2H, bow, firearm
            // and shield dropdowns.
            if (entry != null) CleanDropdowns(MeleeWeapon1HDropdown, MeleeWeaponPairedDropdown);
            Character.SecondaryMeleeWeapon = Sprite(entry);
            Character.WeaponType = WeaponType.MeleePaired;
            BuildTrail(Character.SecondaryMeleeWeaponTrailRenderer, entry);
            AnimationManager.Reset();
        }

        private void BuildTrail(SpriteRenderer renderer, SpriteGroupEntry entry)
        {
            // A cleared weapon also clears its trail sprite.
            if (entry == null)
            {
                renderer.sprite = null;
                return;
            }

            var effects = Character.WeaponType == WeaponType.Melee2H ? SpriteCollection.MeleeWeaponTrail2H : SpriteCollection.MeleeWeaponTrail1H;
            // The trail is matched to the weapon entry by Hash. If none matches, a warning is
            // logged and the renderer keeps its previous sprite.
            var equipmentTrail = effects.FirstOrDefault(x => x.Hash == entry.Hash);

            if (equipmentTrail == null)
            {
                Debug.LogWarningFormat(StringResources.GetString15(), entry.Name);
            }
            else
            {
                renderer.sprite = equipmentTrail.Sprite;
            }
        }

        private void OnFirearms1HChanged(SpriteGroupEntry entry)
        {
            if (entry != null) CleanDropdowns(Firearms1HDropdown, ShieldDropdown);
            // Firearms becomes the entry's full sprite list, or an empty list when it is cleared.
            Character.Firearms = Sprites(entry);
            Character.WeaponType = WeaponType.Firearms1H;
            BuildFirearms(entry);
            AnimationManager.Reset();
        }

        private void OnFirearms2HChanged(SpriteGroupEntry entry)
        {
            // A two-handed firearm clears every other weapon dropdown, including the shield.
            if (entry != null) CleanDropdowns(Firearms2HDropdown);
            Character.Firearms = Sprites(entry);
            Character.WeaponType = WeaponType.Firearms2H;
            BuildFirearms(entry);
            AnimationManager.Reset();
        }

        private void CleanDropdowns(params Dropdown[] except)
        {
            // Remove selected weapon from weapon dropdowns
            foreach (var control in new[] { MeleeWeapon1HDropdown, MeleeWeaponPairedDropdown, MeleeWeapon2HDropdown, BowDropdown, Firearms1HDropdown, Firearms2HDropdown, ShieldDropdown }.Except(except))
            {
                // Unity's Dropdown fires onValueChanged when value changes, so each reset
                // dropdown's handler runs with a null entry and clears its own equipment.
                control.value = 0;
            }
        }

        private void OnShieldChanged(SpriteGroupEntry entry)
        {
            // A shield keeps one-handed melee and one-handed firearm choices and clears the rest.
            if (entry != null) CleanDropdowns(ShieldDropdown, MeleeWeapon1HDropdown, Firearms1HDropdown);
            Character.Shield = Sprite(entry);

            // Unless the type is already Melee1H or Firearms1H, it becomes Melee1H, even when the
            // shield is cleared. For example, a Bow type becomes Melee1H once a shield is chosen.
            if (Character.WeaponType != WeaponType.Melee1H && Character.WeaponType != WeaponType.Firearms1H)
            {
                Character.WeaponType = WeaponType.Melee1H;
            }

            AnimationManager.Reset();
        }

        private void OnBowChanged(SpriteGroupEntry entry)
        {
            // A bow clears every other weapon dropdown, and Bow takes the entry's sprites, or an
            // empty list when cleared.
            if (entry != null) CleanDropdowns(BowDropdown);
            Character.Bow = Sprites(entry);
            Character.WeaponType = WeaponType.Bow;
            AnimationManager.Reset();
        }

        private static Sprite SpriteFromSameAs(IEnumerable<SpriteGroupEntry> sprites, SpriteGroupEntry item)
        {
            // The match is by Collection and Name. A null item gives null, and duplicate matches
            // make SingleOrDefault throw.
            return item == null ? null : Sprite(sprites.SingleOrDefault(x => x.Collection == item.Collection && x.Name == item.Name));
        }

        private static Sprite Sprite(SpriteGroupEntry entry)
        {
            return entry != null ? entry.Sprite : null;
        }

        private static List<Sprite> Sprites(SpriteGroupEntry entry)
        {
            // A null entry gives an empty list rather than null, and a non-null entry gives a
            // fresh copy of its sprites.
            return entry == null ? new List<Sprite>() : entry.Sprites.ToList();
        }

        private void UpdateDropdown(Dropdown dropdown, List<SpriteGroupEntry> sprites, Sprite selected, Action<SpriteGroupEntry> onChange)
        {
            // Old listeners are removed first, so rebuilding does not stack handlers and the value
            // changes below fire nothing.
            dropdown.onValueChanged.RemoveAllListeners();
            // Option 0 is always the empty choice, which maps to a null entry.
            dropdown.options = new List<Dropdown.OptionData> { new Dropdown.OptionData(StringResources.GetString16()) };
            dropdown.value = 0;

            // entries runs parallel to options, and headers map to null. For collections A with x,
            // y and B with z, the options are empty, A header, x, y, B header, z, and entries is
            // null, null, x, y, null, z.
            var entries = new List<SpriteGroupEntry>() { null };
            var items = sprites.OrderBy(x => x.Collection).ThenBy(x => x.Name).ToList();

            foreach (var group in items.GroupBy(x => x.Collection))
            {
                // Each collection gets a header option, filled in from a format string with the
                // collection key.
                dropdown.options.Add(new Dropdown.OptionData(string.Format(StringResources.GetString17(), group.Key)));
                entries.Add(null);

                foreach (var entry in group)
                {
                    dropdown.options.Add(new Dropdown.OptionData(entry.Name));
                    entries.Add(entry);

                    // The selected option is the entry whose sprites contain the current sprite.
                    // If several contain it, the last one wins.
                    if (selected != null && entry.Sprites.Contains(selected))
                    {
                        dropdown.value = dropdown.options.Count - 1;
                    }
                }

                // With nothing selected, the value stays at the empty option.
                if (selected == null)
                {
                    dropdown.value = 0;
                }
            }

            // The info button and materials are updated for the starting selection without calling
            // onChange.
            UpdateInfo(dropdown, entries[dropdown.value]);

            // Handle dropdown change
            UnityAction<int> onDropdownChange = x =>
            {
                // Each change applies the entry, re-initializes the character, then refreshes the
                // info button and materials, in that order.
                onChange(entries[x]);
                Character.Initialize();
                UpdateInfo(dropdown, entries[x]);
            };

            // RefreshShownValue runs before the listener is added, so setting up the dropdown does
            // not apply any entry.
            dropdown.RefreshShownValue();
            dropdown.onValueChanged.AddListener(onDropdownChange);

            // The EventTrigger's list is replaced, not appended to, so repeated rebuilds do not
            // stack pointer handlers.
            var pointerUp = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
            var pointerExit = new EventTrigger.Entry { eventID = EventTriggerType.PointerExit };

            // Releasing the pointer starts a coroutine that hooks the items of the list that just
            // opened.
            pointerUp.callback.AddListener(x => StartCoroutine(OpenDropdown(dropdown, entries, onDropdownChange)));

            // Not so beautiful way to check if dropdown is open
            pointerExit.callback.AddListener(x => { if (dropdown.GetComponentInChildren<ScrollRect>() != null) onDropdownChange(dropdown.value); });

            // Add EventTrigger to handle dropdown value
            dropdown.GetComponent<EventTrigger>().triggers = new List<EventTrigger.Entry>
            {
                pointerUp,
                pointerExit
            };
        }

        private void UpdateInfo(Dropdown dropdown, SpriteGroupEntry entry)
        {
            // The info button is looked up by name beside the dropdown. The parent's name is then
            // used as the color target key.
            var infoButton = dropdown.transform.parent.Find(StringResources.GetString18());

            if (infoButton != null)
            {
                // With the empty option or a header chosen, only the info button is disabled, and
                // materials are left as they are.
                if (entry == null)
                {
                    infoButton.GetComponent<Button>().interactable = false;
                }
                else
                {
                    // A selection is paintable when ForcePaint is set or its name contains a
                    // marker string.
                    var paint = ForcePaint || entry.Name.Contains(StringResources.GetString19());

                    infoButton.GetComponent<Button>().interactable = paint;

                    foreach (var renderer in GetColorSpriteRenderers(dropdown.transform.parent.name))
                    {
                        // Paintable selections get the paint material. Others get the default
                        // material and are reset to white, so no old tint remains.
                        renderer.sharedMaterial = paint ? EquipmentPaintMaterial : DefaultMaterial;

                        if (!paint)
                        {
                            renderer.color = Color.white;
                        }
                    }
                }
            }
        }

        private IEnumerator OpenDropdown(Dropdown dropdown, List<SpriteGroupEntry> entries, UnityAction<int> onDropdownChange)
        {
            // The list items exist only after the dropdown has opened, so the coroutine waits one
            // frame.
            yield return null; // Wait one frame for dropdown creation

            // Item i is matched to entries[i], which relies on one toggle per option in option
            // order.
            var items = dropdown.GetComponentsInChildren<Toggle>().ToList();

            // Identify GameObject of the dropdown and handle events
            for (var i = 0; i < items.Count; i++)
            {
                // C# for loops share one variable across iterations, so the lambdas capture this
                // per-iteration copy.
                var i1 = i;

                // Disable headers
                if (i1 > 0 && entries[i1] == null)
                {
                    items[i1].interactable = false;
                    // Disabled headers are drawn in black at alpha 20/255.
                    items[i1].colors = new ColorBlock { disabledColor = new Color(0, 0, 0, 20 / 255f), colorMultiplier = 1 };
                    continue;
                }

                var entryPointerEnter = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
                var entryPointerClick = new EventTrigger.Entry { eventID = EventTriggerType.PointerClick };
                var entryScroll = new EventTrigger.Entry { eventID = EventTriggerType.Scroll };
                var scrollRect = dropdown.GetComponentInChildren<ScrollRect>();

                // Hovering an item previews its entry on the character without changing the
                // dropdown's value.
                entryPointerEnter.callback.AddListener(x => onDropdownChange(i1));
                // A click removes the hover triggers from all items, so the real selection is not
                // overwritten by further previews.
                entryPointerClick.callback.AddListener(x => items.ForEach(y => Destroy(y.GetComponent<EventTrigger>())));
                // An EventTrigger consumes scroll events on its object, so scrolling is passed on
                // to the list's ScrollRect.
                entryScroll.callback.AddListener(x => scrollRect.OnScroll(x as PointerEventData));

                var eventTrigger = items[i1].gameObject.AddComponent<EventTrigger>();

                eventTrigger.triggers = new List<EventTrigger.Entry>
                {
                    entryPointerEnter,
                    entryPointerClick,
                    entryScroll
                };
            }

            // Center chosen item
            var selected = dropdown.GetComponentInChildren<ScrollRect>();

            // Position 1 is the top of the list. With 11 options and value 5, the list scrolls to
            // 1 - 5/10 = 0.5, the middle.
            selected.verticalNormalizedPosition = 1 - dropdown.value / ((float)dropdown.options.Count - 1);
        }

        private void UpdateRenderer(SpriteRenderer renderer)
        {
            // Weapon renderers are opaque white with the main grid shown and 25% opaque otherwise.
            renderer.color = Grid.activeSelf ? Color.white : new Color(1f, 1f, 1f, 0.25f);
        }

        private List<SpriteRenderer> GetColorSpriteRenderers(string target)
        {
            // Each key is compared with a string resource, and an unmatched key gives null. Body,
            // armor, firearm and bow keys return the character's own renderer lists, so all their
            // renderers are recolored.
            if (target == StringResources.GetString20()) return new List<SpriteRenderer> { Character.HeadRenderer };
            if (target == StringResources.GetString21()) return new List<SpriteRenderer> { Character.EarsRenderer };
            if (target == StringResources.GetString22()) return Character.BodyRenderers;
            if (target == StringResources.GetString23()) return new List<SpriteRenderer> { Character.HairRenderer };
            // Only the first eye renderer is returned for this key.
            if (target == StringResources.GetString24()) return new List<SpriteRenderer> { Character.EyesRenderers[0] };
            if (target == StringResources.GetString25()) return new List<SpriteRenderer> { Character.BeardRenderer };
            if (target == StringResources.GetString26()) return new List<SpriteRenderer> { Character.HelmetRenderer };
            if (target == StringResources.GetString27()) return new List<SpriteRenderer> { Character.GlassesRenderer };
            if (target == StringResources.GetString28()) return new List<SpriteRenderer> { Character.MaskRenderer };
            if (target == StringResources.GetString29()) return Character.ArmorRenderers;
            if (target == StringResources.GetString30()) return new List<SpriteRenderer> { Character.CapeRenderer };
            if (target == StringResources.GetString31()) return new List<SpriteRenderer> { Character.BackRenderer };
            // Two different keys both resolve to the primary melee weapon renderer, and two others
            // to the firearm renderers.
            if (target == StringResources.GetString32() || target == StringResources.GetString33()) return new List<SpriteRenderer> { Character.PrimaryMeleeWeaponRenderer };
            if (target == StringResources.GetString34()) return new List<SpriteRenderer> { Character.SecondaryMeleeWeaponRenderer };
            if (target == StringResources.GetString35() || target == StringResources.GetString36()) return Character.FirearmsRenderers;
            if (target == StringResources.GetString37()) return Character.BowRenderers;
            if (target == StringResources.GetString38()) return new List<SpriteRenderer> { Character.ShieldRenderer };

            return null;
        }

        private GameObject GetPalette(string target)
        {
            // Three keys use the skin palette, and every other target uses the common palette.
            if (target == StringResources.GetString20() || target == StringResources.GetString21() || target == StringResources.GetString22())
            {
                return SkinPalette;
            }

            return CommonPalette;
        }
    }
}
