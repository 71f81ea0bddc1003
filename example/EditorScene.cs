// The `editor` scene: the HeroEditor character editor, built in code as Unity's scene loader would
// load it (a character, a sprite collection of blank named placeholder sprites, the editor's UI).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Assets.HeroEditor.Common.CharacterScripts;
using HeroEditor.Common;
using HeroEditor.Common.Enums;
using HeroEditor.Common.Tools;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Build creates every object of the scene and then hands the runner its hooks; the other members
/// are helpers that Build calls. The part-name arrays below name both renderers and sprites, so
/// each array keeps a single order for both.
/// </summary>
public static class EditorScene
{
    private static readonly string[] BodyParts = { "Torso", "Pelvis", "ArmL", "ArmR", "ForearmL", "ForearmR", "HandL", "HandR", "Finger", "Leg", "Shin" };
    /// <summary>
    /// Armor has one more part than the body (SleeveR), so the armor renderers and each armor
    /// entry's sprites both number twelve.
    /// </summary>
    private static readonly string[] ArmorParts = { "Torso", "Pelvis", "ArmL", "ArmR", "ForearmL", "ForearmR", "HandL", "HandR", "Finger", "SleeveR", "Leg", "Shin" };
    private static readonly string[] BowParts = { "Limb", "Riser", "Arrow" };
    private static readonly string[] FirearmParts = { "Frame", "Slide", "Magazine" };

    // Parts of the main grid: dropdown "{part}Dropdown" under a parent named after the part; true = with a palette button
    private static readonly (string Part, bool Palette)[] GridParts =
    {
        ("Head", true), ("Ears", true), ("Hair", true), ("Eyebrows", false), ("Eyes", true), ("Mouth", false), ("Beard", true), ("Body", true),
        ("Helmet", true), ("Glasses", true), ("Mask", true), ("Armor", true), ("Cape", true), ("Back", true), ("MeleeWeapon1H", true),
        ("MeleeWeaponPaired", true), ("MeleeWeapon2H", true), ("Bow", true), ("Firearms1H", true), ("Firearms2H", true), ("Shield", true)
    };

    /// <summary>
    /// Each name gets a dropdown named after it plus "Dropdown" under GridArmorParts, which starts
    /// hidden.
    /// </summary>
    private static readonly string[] GridArmorParts =
    {
        "UpperArmor", "LowerArmor", "Gloves", "Boots", "ArmorArmL", "ArmorArmR", "ArmorForearmL", "ArmorForearmR", "ArmorHandL", "ArmorHandR",
        "ArmorFinger", "ArmorSleeveR", "ArmorLeg", "ArmorPelvis", "ArmorShin", "ArmorTorso"
    };

    /// <summary>
    /// Counts the textures made since the last Build. CreateTexture raises it before use, so the
    /// first texture's marker pixel has red 1/255.
    /// </summary>
    private static int _pixel;

    public static void Build()
    {
        Engine.NewScene();
        // Reset so that every Build gives its textures the same marker pixels, and so the same
        // hashes, as the previous one.
        _pixel = 0;

        var directory = Application.persistentDataPath + "/Screenshots";
        var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();

        camera.orthographic = true;
        new GameObject("Screenshot").AddComponent<Screenshot>().Directory = directory;

        var transparent = new GameObject("ScreenshotCamera", typeof(Camera)).AddComponent<ScreenshotTransparent>();

        transparent.Width = 64;
        transparent.Height = 48;
        transparent.Directory = directory;

        // The collection is built first because both characters take their sprites from it.
        var collection = BuildSpriteCollection();
        var character = BuildCharacter("Character", Vector3.zero);
        var other = BuildCharacter("OtherCharacter", new Vector3(3, 0, 0));

        character.Head = collection.Head[0].Sprite;
        character.Ears = collection.Ears[0].Sprite;
        character.Hair = collection.Hair[0].Sprite;
        character.Eyebrows = collection.Eyebrows[0].Sprite;
        character.Eyes = collection.Eyes[0].Sprite;
        character.Mouth = collection.Mouth[0].Sprite;
        character.Body = collection.Body[0].Sprites.ToList();
        character.PrimaryMeleeWeapon = collection.MeleeWeapon1H[0].Sprite;
        // MeleeWeaponTrail1H drops Katana but keeps the order, so index 0 is the Sword trail,
        // which shares the texture of the Sword sprite set just above.
        character.PrimaryMeleeWeaponTrailRenderer.sprite = collection.MeleeWeaponTrail1H[0].Sprite;

        // Basic names come before extra ones, so Head[2] is "Skeleton", Armor[2] is "Samurai" and
        // MeleeWeapon2H[1] is "Halberd".
        other.Head = collection.Head[2].Sprite;
        other.Ears = collection.Ears[1].Sprite;
        other.Hair = collection.Hair[1].Sprite;
        other.Eyes = collection.Eyes[1].Sprite;
        other.Beard = collection.Beard[0].Sprite;
        other.Body = collection.Body[1].Sprites.ToList();
        other.Helmet = collection.Helmet[1].Sprite;
        other.HelmetMask = collection.HelmetMask[1].Sprite;
        other.HairMaskType = HairMaskType.HelmetMask;
        other.Armor = collection.Armor[2].Sprites.ToList();
        other.PrimaryMeleeWeapon = collection.MeleeWeapon2H[1].Sprite;
        other.WeaponType = WeaponType.Melee2H;
        // Initialize runs only after every sprite and the weapon type are set; the hair and beard
        // colour is written after it.
        other.Initialize();
        other.HairRenderer.color = other.BeardRenderer.color = new Color(0.8f, 0.2f, 0.1f);

        var animationManager = character.gameObject.AddComponent<AnimationManager>();

        animationManager.Character = character;
        animationManager.Animator = character.Animator;

        var editor = new GameObject("CharacterEditor").AddComponent<CharacterEditor>();

        editor.SpriteCollection = collection;
        editor.AnimationManager = animationManager;
        editor.Character = character;
        // Both materials use the same shader and differ only as objects. ScreenText marks a
        // renderer as painted by comparing its sharedMaterial with EquipmentPaintMaterial by
        // reference.
        editor.DefaultMaterial = new Material(Shader.Find("Sprites/Default")) { name = "Sprites-Default" };
        editor.EquipmentPaintMaterial = new Material(Shader.Find("Sprites/Default")) { name = "EquipmentPaint" };
        // The UI is built after the editor's fields are filled, and OtherCharacter is passed in
        // for the LoadOther button.
        BuildUI(editor, other);

        Runner.ScreenText = () => ScreenText(editor);
        Runner.SaveFile = path => Engine.Guard(() => editor.Save(path));
        Runner.LoadFile = path => Engine.Guard(() => editor.Load(path));
        Application.platform = RuntimePlatform.WindowsEditor;
        Application.isEditor = true;
        Engine.EndLoad();
    }

    #region Sprites

    private static SpriteCollection BuildSpriteCollection()
    {
        var collection = new GameObject("SpriteCollection").AddComponent<SpriteCollection>();

        // Each argument holds names split on '|'. Here the basic string gives Human [Paint] and
        // Orc and the extra string gives Skeleton, so Head gets three entries in that order.
        collection.Head = Singles("Human [Paint]|Orc", "Skeleton");
        collection.Ears = Singles("Human [Paint]", "Elf [Paint]");
        collection.Hair = Singles("Short [Paint]|Long [Paint]", "Mohawk");
        collection.Eyebrows = Singles("Thin", "Thick");
        collection.Eyes = Singles("Round [Paint]", "Narrow");
        collection.Mouth = Singles("Smile", "Grin");
        collection.Beard = Singles("Goatee [Paint]", "Full");
        collection.Body = Multiples("Human [Paint]", "Skeleton", BodyParts);
        collection.Helmet = Singles("Knight", "Hood [Paint]");
        // These use the same names as Helmet but separate textures, so each mask sprite has its
        // own marker pixel.
        collection.HelmetMask = Singles("Knight", "Hood [Paint]");
        collection.Glasses = Singles("Round", "Monocle [Paint]");
        collection.Mask = Singles("Bandana [Paint]", "Skull");
        collection.Armor = Multiples("Knight|Leather [Paint]", "Samurai", ArmorParts);
        collection.Cape = Singles("Cloak [Paint]", "Royal");
        collection.Back = Singles("Quiver", "Wings [Paint]");
        collection.MeleeWeapon1H = Singles("Sword|Axe [Paint]", "Katana");
        collection.MeleeWeapon2H = Singles("Greatsword", "Halberd");
        collection.Bow = Multiples("Longbow", "Recurve [Paint]", BowParts);
        collection.Firearms1H = Multiples("Pistol", "Revolver", FirearmParts);
        collection.Firearms2H = Multiples("Rifle", "Shotgun [Paint]", FirearmParts);
        collection.Shield = Singles("Round", "Tower [Paint]");

        // A trail has the pixels of its weapon (so the same hash); Katana has none
        collection.MeleeWeaponTrail1H = Trails(collection.MeleeWeapon1H.Where(x => x.Name != "Katana"));
        collection.MeleeWeaponTrail2H = Trails(collection.MeleeWeapon2H);

        return collection;
    }

    private static IEnumerable<(string Collection, string Name)> Names(string basic, string extra)
    {
        // Tags each name with its collection, "Basic" names first and "Extra" after. For example,
        // ("A|B", "C") yields (Basic, A), (Basic, B), (Extra, C).
        return basic.Split('|').Select(x => ("Basic", x)).Concat(extra.Split('|').Select(x => ("Extra", x)));
    }

    private static List<SpriteGroupEntry> Singles(string basic, string extra)
    {
        // A single entry gets its own texture and one sprite, both named after the entry.
        return Names(basic, extra).Select(x => new SpriteGroupEntry(x.Name, x.Collection, CreateSprite(x.Name, CreateTexture(x.Name)))).ToList();
    }

    private static List<SpriteGroupEntry> Multiples(string basic, string extra, string[] parts)
    {
        return Names(basic, extra).Select(x =>
        {
            // One texture is shared by all the part sprites of an entry. Each sprite is named
            // after its part, and the first part's sprite becomes the entry's main sprite.
            var texture = CreateTexture(x.Name);
            var sprites = parts.Select(part => CreateSprite(part, texture)).ToList();

            return new SpriteGroupEntry(x.Name, x.Collection, sprites[0], sprites);
        }).ToList();
    }

    private static List<SpriteGroupEntry> Trails(IEnumerable<SpriteGroupEntry> weapons)
    {
        // The trail is a new sprite on its weapon's texture, with the weapon's name, so it shows
        // under the same name as the weapon.
        return weapons.Select(x => new SpriteGroupEntry(x.Name, x.Collection, CreateSprite(x.Name, x.Sprite.texture))).ToList();
    }

    // A blank texture with one pixel of its own, so that every texture has its own hash
    private static Texture2D CreateTexture(string name)
    {
        // The texture is 4×4 and named after the entry; SpriteName compares this name with the
        // sprite's name.
        var texture = new Texture2D(4, 4) { name = name };

        // An array of 16 default colours makes every pixel transparent black before the marker is
        // drawn.
        texture.SetPixels(new Color[16]);
        // Pixel (0,0) gets red = counter / 255 at full alpha. This Build makes 46 textures, so the
        // reds run from 1/255 to 46/255.
        texture.SetPixel(0, 0, new Color(++_pixel / 255f, 0, 0, 1));
        texture.Apply();

        return texture;
    }

    private static Sprite CreateSprite(string name, Texture2D texture)
    {
        // The sprite covers the whole texture with a centred pivot, at the default 100 pixels per
        // unit, so it is 0.04 units across.
        var sprite = Sprite.Create(texture, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));

        sprite.name = name;

        return sprite;
    }

    #endregion

    #region Character

    /// <summary>
    /// Returns a character whose renderers are children of the root, with the body, armor, bow and
    /// firearm parts grouped under a child named for each group. ScreenText prints each renderer as
    /// parent/name, such as Body/Torso or Character/Head.
    /// </summary>
    private static Character BuildCharacter(string name, Vector3 position)
    {
        var root = new GameObject(name);
        var character = root.AddComponent<Character>();
        var helper = root.AddComponent<TransformHelper>();

        root.transform.position = position;
        character.Animator = root.AddComponent<Animator>();
        character.HeadRenderer = Renderer(root, "Head");
        character.EarsRenderer = Renderer(root, "Ears");
        character.HairRenderer = Renderer(root, "Hair");
        // HairMask is a SpriteMask, not a SpriteRenderer, so ScreenText's renderer list leaves it
        // out and reports its sprite separately.
        character.HairMask = new GameObject("HairMask").AddComponent<SpriteMask>();
        character.HairMask.transform.SetParent(root.transform, false);
        character.EyebrowsRenderer = Renderer(root, "Eyebrows");
        character.EyesRenderers = new List<SpriteRenderer> { Renderer(root, "Eyes") };
        character.MouthRenderer = Renderer(root, "Mouth");
        character.BeardRenderer = Renderer(root, "Beard");
        character.BodyRenderers = Renderers(root, "Body", BodyParts);
        character.HelmetRenderer = Renderer(root, "Helmet");
        character.GlassesRenderer = Renderer(root, "Glasses");
        character.MaskRenderer = Renderer(root, "Mask");
        character.ArmorRenderers = Renderers(root, "Armor", ArmorParts);
        character.CapeRenderer = Renderer(root, "Cape");
        character.BackRenderer = Renderer(root, "Back");
        character.PrimaryMeleeWeaponRenderer = Renderer(root, "PrimaryMeleeWeapon");
        character.PrimaryMeleeWeaponTrailRenderer = Renderer(root, "PrimaryMeleeWeaponTrail");
        character.SecondaryMeleeWeaponRenderer = Renderer(root, "SecondaryMeleeWeapon");
        character.SecondaryMeleeWeaponTrailRenderer = Renderer(root, "SecondaryMeleeWeaponTrail");
        character.ShieldRenderer = Renderer(root, "Shield");
        character.BowRenderers = Renderers(root, "Bow", BowParts);
        character.FirearmsRenderers = Renderers(root, "Firearms", FirearmParts);

        // Positions as left by hand in the editor; TransformHelper cleans them when enabled
        var i = 0;

        // Skip(1) leaves out the root, which GetComponentsInChildren returns first; inactive
        // children are included.
        foreach (var item in root.GetComponentsInChildren<Transform>(true).Skip(1))
        {
            // i++ happens after z is computed, so x and z use the same i. The first child gets (0,
            // 0.56789, 0) and the second gets (0.01234, 0.56789, -0.01).
            item.localPosition = new Vector3(0.01234f * i, 0.56789f, -0.01f * i++);
        }

        helper.ZeroZ = true;
        helper.RoundTransform = true;

        return character;
    }

    private static SpriteRenderer Renderer(GameObject parent, string name)
    {
        var renderer = new GameObject(name).AddComponent<SpriteRenderer>();

        renderer.transform.SetParent(parent.transform, false);

        return renderer;
    }

    /// <summary>
    /// Adds an intermediate parent named for the group, then one renderer per part under it, in the
    /// order of parts.
    /// </summary>
    private static List<SpriteRenderer> Renderers(GameObject root, string name, string[] parts)
    {
        var parent = new GameObject(name);

        parent.transform.SetParent(root.transform, false);

        return parts.Select(x => Renderer(parent, x)).ToList();
    }

    #endregion

    #region UI

    private static void BuildUI(CharacterEditor editor, Character other)
    {
        var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();

        // The EventSystem supplies the EventSystem.current that ScreenText reads the selected
        // object from.
        new GameObject("EventSystem").AddComponent<EventSystem>();
        editor.Editor = Child(canvas.gameObject, "Editor");
        editor.Grid = Child(editor.Editor, "Grid");
        editor.GridArmorParts = Child(editor.Editor, "GridArmorParts");
        // The armor grid starts hidden, so only the main grid is shown at first.
        editor.GridArmorParts.SetActive(false);

        foreach (var (part, palette) in GridParts)
        {
            var group = Child(editor.Grid, part);

            // Runner.Set writes the dropdown into the editor member named for the part, for
            // example HeadDropdown.
            Runner.Set(editor, part + "Dropdown", Dropdown(group, part + "Dropdown"));

            if (palette)
            {
                // The foreach variable is fresh on each pass, so each lambda opens the palette of
                // its own part.
                var info = Button(group, "Palette[Optional]", () => editor.OpenPalette(part));

                Child(info.gameObject, "OpenPalette" + part).AddComponent<PaletteIcon>().Button = info;
            }
        }

        foreach (var part in GridArmorParts)
        {
            Runner.Set(editor, part + "Dropdown", Dropdown(Child(editor.GridArmorParts, part), part + "Dropdown"));
        }

        editor.HairMaskDropdown = Dropdown(Child(editor.Editor, "HairMask"), "HairMaskDropdown");
        // The option order is None, Helmet Mask, Head Mask; the listener ignores the picked index
        // and just calls SetHairMask.
        editor.HairMaskDropdown.options = new List<Dropdown.OptionData> { new Dropdown.OptionData("None"), new Dropdown.OptionData("Helmet Mask"), new Dropdown.OptionData("Head Mask") };
        editor.HairMaskDropdown.onValueChanged.AddListener(x => editor.SetHairMask());

        Button(editor.Editor, "Flip", editor.Flip);
        Button(editor.Editor, "Reset", editor.Reset);
        Button(editor.Editor, "ArmorParts", editor.SwitchToArmorParts);
        Button(editor.Editor, "Navigate", () => editor.Navigate("https://store.example/packages/hero-editor"));
        Button(editor.Editor, "LoadOther", () => editor.Load(other));

        // Editor only: the file dialog's default file
        var path = Application.persistentDataPath + "/Character.json";

        // Only Save and Load go in this list, and both use the same Character.json path under
        // persistentDataPath.
        editor.EditorOnlyButtons = new List<Button>
        {
            Button(editor.Editor, "Save", () => editor.Save(path)),
            Button(editor.Editor, "Load", () => editor.Load(path))
        };

        // Both palettes sit under the canvas beside the Editor panel and start hidden.
        editor.CommonPalette = Palette(canvas.gameObject, "CommonPalette", editor, ("White", Color.white), ("Red", Color.red), ("Green", Color.green), ("Blue", Color.blue), ("Black", Color.black));
        editor.SkinPalette = Palette(canvas.gameObject, "SkinPalette", editor, ("White", Color.white), ("Pale", new Color(1f, 0.87f, 0.77f)), ("Tan", new Color(0.82f, 0.6f, 0.42f)), ("Brown", new Color(0.55f, 0.35f, 0.2f)));
    }

    // The icon of a part's palette button: the kit finds the button by its name "Palette[Optional]" (the same for
    // every part) and greys it out; the icon has a name of its own to click, and clicks the button.
    private class PaletteIcon : Button
    {
        public Button Button;

        public PaletteIcon()
        {
            // The listener reads Button at click time, so the field can be set after AddComponent,
            // as BuildUI does.
            onClick.AddListener(() => Button.onClick.Invoke());
        }

        /// <summary>
        /// Interactability mirrors the target button, so the icon greys out along with it; Button
        /// must be set before the first check.
        /// </summary>
        public override bool IsInteractable() => Button.IsInteractable();
    }

    private static GameObject Palette(GameObject parent, string name, CharacterEditor editor, params (string Name, Color Color)[] colors)
    {
        var palette = Child(parent, name);
        // The colour buttons go under a child named Colors that carries the Palette component;
        // ClosePalette sits beside that child.
        var buttons = Child(palette, "Colors");

        buttons.AddComponent<Palette>();

        foreach (var (colorName, color) in colors)
        {
            // These buttons have no click action. Each is named for its colour, which ScreenText
            // shows as the selected colour, and a multiplier of 1 shows normalColor unscaled.
            Button(buttons, colorName, null).colors = new ColorBlock { normalColor = color, colorMultiplier = 1 };
        }

        Button(palette, "ClosePalette", editor.ClosePalette);
        palette.SetActive(false);

        return palette;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name, typeof(RectTransform));

        child.transform.SetParent(parent.transform, false);

        return child;
    }

    private static Dropdown Dropdown(GameObject parent, string name)
    {
        var dropdown = Child(parent, name);

        dropdown.AddComponent<EventTrigger>();

        return dropdown.AddComponent<Dropdown>();
    }

    private static Button Button(GameObject parent, string name, Action onClick)
    {
        var button = Child(parent, name).AddComponent<Button>();

        // A null action leaves the button without a listener, as with the palette's colour
        // buttons.
        if (onClick != null)
        {
            button.onClick.AddListener(() => onClick());
        }

        return button;
    }

    #endregion

    private static string ScreenText(CharacterEditor editor)
    {
        var text = new StringBuilder();
        var character = editor.Character;
        var panels = new[] { editor.Editor, editor.Grid, editor.GridArmorParts, editor.CommonPalette, editor.SkinPalette };
        var selected = EventSystem.current.currentSelectedGameObject;

        // Lists the active panels. The selected object is added as a colour only while something
        // is selected and the Editor panel itself is inactive, giving for example "Open:
        // CommonPalette, selected colour: Red".
        text.AppendLine("Open: " + string.Join(", ", panels.Where(x => x.activeInHierarchy).Select(x => x.name)) + (selected == null || editor.Editor.activeSelf ? "" : ", selected colour: " + selected.name));

        foreach (var dropdown in UnityEngine.Object.FindObjectsOfType<Dropdown>())
        {
            text.AppendLine($"{dropdown.name}: {dropdown.shownText}");

            // When the dropdown has a ScrollRect child, which is its open list, the scroll
            // position and each option toggle are printed.
            var list = dropdown.GetComponentInChildren<ScrollRect>();

            if (list != null)
            {
                text.AppendLine($"  list at {list.verticalNormalizedPosition:0.00}: " + string.Join(" | ", list.GetComponentsInChildren<Toggle>().Select(x => x.name + (x.isOn ? " (on)" : "") + (x.interactable ? "" : " (not interactable)"))));
            }
        }

        text.AppendLine($"Character: {character.WeaponType}, hair mask {character.HairMaskType} ({SpriteName(character.HairMask.sprite)}), scale {character.transform.localScale.x}, animation layer {AnimationLayer(editor.AnimationManager.Animator)}");

        foreach (var renderer in character.GetComponentsInChildren<SpriteRenderer>(true))
        {
            var paint = renderer.sharedMaterial == editor.EquipmentPaintMaterial ? " paint" : "";

            // Each line gives the renderer's parent/name, its sprite name and its RGBA colour in
            // hex, such as Body/Torso: Human [Paint]/Torso followed by the colour.
            text.AppendLine($"  {renderer.transform.parent.name}/{renderer.name}: {SpriteName(renderer.sprite)} #{ColorUtility.ToHtmlStringRGBA(renderer.color)}{paint}");
        }

        return text.ToString();
    }

    // A part of a multiple sprite entry shows as Entry/Part
    private static string SpriteName(Sprite sprite)
    {
        // Single sprites share their texture's name and print plainly, such as "Orc". Part sprites
        // print as entry/part, such as "Samurai/Torso". Trails print as their weapon, and null
        // prints "-".
        return sprite == null ? "-" : sprite.texture.name == sprite.name ? sprite.name : sprite.texture.name + "/" + sprite.name;
    }

    private static string AnimationLayer(Animator animator)
    {
        var weaponTypes = (WeaponType[])Enum.GetValues(typeof(WeaponType));

        // Each weapon type owns layer 1 + its enum value. The first type in value order whose
        // layer weight is above 0 is named; if none is, "-" is returned.
        return weaponTypes.Where(x => animator.GetLayerWeight(1 + (int)x) > 0).Select(x => x.ToString()).FirstOrDefault() ?? "-";
    }
}
