/*
 * Saves a character to a JSON dictionary of strings and loads it back. Each sprite is stored as a
 * Collection/Name/sprite reference to the SpriteCollection entry that holds it. List slots are
 * stored as comma-joined references, enums by name, and every child renderer's colour as RGBA hex.
 * Load resolves the references onto a temporary copy of Character, initializes it, restores the
 * colours by renderer order, hands the copy to Load(character) and destroys it. Save and Load must
 * search the same entry lists for each slot, or a saved reference cannot be found again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using HeroEditor.Common.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace HeroEditor.Common
{
    /// <summary>
    /// Character editor. Saves characters to JSON files, parts are referenced as Collection/Name/Sprite.
    /// </summary>
    public class CharacterEditor : CharacterEditorBase
    {
        /// <summary>
        /// Save character parts, weapon type, hair mask and colors to a file.
        /// </summary>
        public override void Save(string path)
        {
            // One- and two-handed entries are joined into one list, so a sprite from either can
            // fill either weapon slot and is found again by the same joined list in Load.
            var firearms = SpriteCollection.Firearms1H.Concat(SpriteCollection.Firearms2H).ToList();
            var melee = SpriteCollection.MeleeWeapon1H.Concat(SpriteCollection.MeleeWeapon2H).ToList();
            // Keys are the field names, so renaming a field changes its key, and a file saved
            // under the old name fails in Load with KeyNotFoundException. An empty slot, or a
            // sprite found in no entry, is stored as null. Colors holds one hex value such as
            // FF0000FF per SpriteRenderer, inactive ones included, in hierarchy order.
            var data = new Dictionary<string, string>
            {
                { nameof(Character.Head), Reference(SpriteCollection.Head, Character.Head) },
                { nameof(Character.Ears), Reference(SpriteCollection.Ears, Character.Ears) },
                { nameof(Character.Hair), Reference(SpriteCollection.Hair, Character.Hair) },
                { nameof(Character.Eyebrows), Reference(SpriteCollection.Eyebrows, Character.Eyebrows) },
                { nameof(Character.Eyes), Reference(SpriteCollection.Eyes, Character.Eyes) },
                { nameof(Character.Mouth), Reference(SpriteCollection.Mouth, Character.Mouth) },
                { nameof(Character.Beard), Reference(SpriteCollection.Beard, Character.Beard) },
                { nameof(Character.Body), References(SpriteCollection.Body, Character.Body) },
                { nameof(Character.Helmet), Reference(SpriteCollection.Helmet, Character.Helmet) },
                { nameof(Character.HelmetMask), Reference(SpriteCollection.HelmetMask, Character.HelmetMask) },
                { nameof(Character.Glasses), Reference(SpriteCollection.Glasses, Character.Glasses) },
                { nameof(Character.Mask), Reference(SpriteCollection.Mask, Character.Mask) },
                { nameof(Character.Armor), References(SpriteCollection.Armor, Character.Armor) },
                { nameof(Character.Cape), Reference(SpriteCollection.Cape, Character.Cape) },
                { nameof(Character.Back), Reference(SpriteCollection.Back, Character.Back) },
                { nameof(Character.PrimaryMeleeWeapon), Reference(melee, Character.PrimaryMeleeWeapon) },
                { nameof(Character.SecondaryMeleeWeapon), Reference(melee, Character.SecondaryMeleeWeapon) },
                { nameof(Character.Shield), Reference(SpriteCollection.Shield, Character.Shield) },
                { nameof(Character.Bow), References(SpriteCollection.Bow, Character.Bow) },
                { nameof(Character.Firearms), References(firearms, Character.Firearms) },
                { nameof(Character.WeaponType), Character.WeaponType.ToString() },
                { nameof(Character.HairMaskType), Character.HairMaskType.ToString() },
                { "Colors", string.Join(",", Character.GetComponentsInChildren<SpriteRenderer>(true).Select(x => ColorUtility.ToHtmlStringRGBA(x.color))) }
            };

            File.WriteAllText(path, JsonSerializer.Serialize(data, new JsonSerializerOptions { WriteIndented = true }));
        }

        /// <summary>
        /// Load a character saved by Save(path).
        /// </summary>
        public override void Load(string path)
        {
            var data = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
            var firearms = SpriteCollection.Firearms1H.Concat(SpriteCollection.Firearms2H).ToList();
            var melee = SpriteCollection.MeleeWeapon1H.Concat(SpriteCollection.MeleeWeapon2H).ToList();
            var character = Instantiate(Character); // The saved character is built on a copy, then loaded as any other character

            // Any exception below (a missing key, no single matching entry, an unknown enum name)
            // means Load(character) is never called, and finally still destroys the copy.
            try
            {
                character.Head = Find(SpriteCollection.Head, data[nameof(Character.Head)]);
                character.Ears = Find(SpriteCollection.Ears, data[nameof(Character.Ears)]);
                character.Hair = Find(SpriteCollection.Hair, data[nameof(Character.Hair)]);
                character.Eyebrows = Find(SpriteCollection.Eyebrows, data[nameof(Character.Eyebrows)]);
                character.Eyes = Find(SpriteCollection.Eyes, data[nameof(Character.Eyes)]);
                character.Mouth = Find(SpriteCollection.Mouth, data[nameof(Character.Mouth)]);
                character.Beard = Find(SpriteCollection.Beard, data[nameof(Character.Beard)]);
                character.Body = FindAll(SpriteCollection.Body, data[nameof(Character.Body)]);
                character.Helmet = Find(SpriteCollection.Helmet, data[nameof(Character.Helmet)]);
                character.HelmetMask = Find(SpriteCollection.HelmetMask, data[nameof(Character.HelmetMask)]);
                character.Glasses = Find(SpriteCollection.Glasses, data[nameof(Character.Glasses)]);
                character.Mask = Find(SpriteCollection.Mask, data[nameof(Character.Mask)]);
                character.Armor = FindAll(SpriteCollection.Armor, data[nameof(Character.Armor)]);
                character.Cape = Find(SpriteCollection.Cape, data[nameof(Character.Cape)]);
                character.Back = Find(SpriteCollection.Back, data[nameof(Character.Back)]);
                character.PrimaryMeleeWeapon = Find(melee, data[nameof(Character.PrimaryMeleeWeapon)]);
                character.SecondaryMeleeWeapon = Find(melee, data[nameof(Character.SecondaryMeleeWeapon)]);
                character.Shield = Find(SpriteCollection.Shield, data[nameof(Character.Shield)]);
                character.Bow = FindAll(SpriteCollection.Bow, data[nameof(Character.Bow)]);
                character.Firearms = FindAll(firearms, data[nameof(Character.Firearms)]);
                // Enum.Parse takes the name written by ToString and throws ArgumentException for a
                // name the enum does not define.
                character.WeaponType = (WeaponType)Enum.Parse(typeof(WeaponType), data[nameof(Character.WeaponType)]);
                character.HairMaskType = (HairMaskType)Enum.Parse(typeof(HairMaskType), data[nameof(Character.HairMaskType)]);
                // Initialize puts the loaded sprites on the copy's renderers, so the copy is
                // complete before it is passed on.
                character.Initialize();

                // Colours are matched by index, so this must list renderers in the same order as
                // at save time. Example: a file with 30 colours loaded onto a character with 32
                // renderers throws IndexOutOfRangeException at i = 30, while extra colours are
                // ignored.
                var renderers = character.GetComponentsInChildren<SpriteRenderer>(true);
                var colors = data["Colors"].Split(',');

                for (var i = 0; i < renderers.Length; i++)
                {
                    // The saved hex has no leading #, so it is added back before parsing.
                    ColorUtility.TryParseHtmlString("#" + colors[i], out var color);
                    renderers[i].color = color;
                }

                Load(character);
            }
            finally
            {
                // The copy exists only while loading, and destroying it in finally keeps a failed
                // load from leaving it in the scene.
                Destroy(character.gameObject);
            }
        }

        /// <summary>
        /// Each firearm renderer gets whatever the entry gives for the renderer's name; a null
        /// entry clears them all.
        /// </summary>
        protected override void BuildFirearms(SpriteGroupEntry entry)
        {
            foreach (var renderer in Character.FirearmsRenderers)
            {
                renderer.sprite = entry == null ? null : entry.GetSprite(renderer.name);
            }
        }

        /// <summary>
        /// Hides the editor, shows the palette and focuses the first button whose normal colour
        /// exactly equals the selected one; with no match, no button is selected.
        /// </summary>
        protected override void OpenPalette(GameObject palette, Color selected)
        {
            Editor.SetActive(false);
            palette.SetActive(true);

            var button = palette.GetComponentsInChildren<Button>().FirstOrDefault(x => x.colors.normalColor == selected);

            if (button != null)
            {
                button.Select();
            }
        }

        /// <summary>
        /// Finds the first entry that contains the sprite and joins the collection, entry and
        /// sprite names with slashes, for example Armor/Knight/Torso when those are the names. A
        /// null sprite, or one held by no entry, gives null.
        /// </summary>
        private static string Reference(List<SpriteGroupEntry> entries, Sprite sprite)
        {
            var entry = sprite == null ? null : entries.FirstOrDefault(x => x.Sprites.Contains(sprite));

            return entry == null ? null : $"{entry.Collection}/{entry.Name}/{sprite.name}";
        }

        /// <summary>
        /// References that come back null are dropped, so an empty or fully unresolvable list is
        /// saved as an empty string.
        /// </summary>
        private static string References(List<SpriteGroupEntry> entries, List<Sprite> sprites)
        {
            return string.Join(",", sprites.Select(x => Reference(entries, x)).Where(x => x != null));
        }

        /// <summary>
        /// A null reference means an empty slot. Otherwise the first two parts must match exactly
        /// one entry, or Single throws, and parts[2] names the sprite within that entry. A name
        /// containing a slash would shift the parts.
        /// </summary>
        private static Sprite Find(List<SpriteGroupEntry> entries, string reference)
        {
            if (reference == null) return null;

            var parts = reference.Split('/');

            return entries.Single(x => x.Collection == parts[0] && x.Name == parts[1]).GetSprite(parts[2]);
        }

        /// <summary>
        /// An empty string gives an empty list, because RemoveEmptyEntries drops the single empty
        /// piece.
        /// </summary>
        private static List<Sprite> FindAll(List<SpriteGroupEntry> entries, string references)
        {
            return references.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => Find(entries, x)).ToList();
        }
    }
}
