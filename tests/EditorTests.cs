/*
 * Exercises the character editor scene end to end. Each test builds a fresh scene with its own
 * temporary data folder, steps once, then drives it with runner commands (select, click, hover,
 * leave, save, load, key) and reads back the screen dump, which lists dropdown values, sprite
 * parts with colours, weapon type and animation layer. Assertions are substring checks on that
 * text, so expected strings must match its format, including the trailing space or newline that
 * ends a part's line. A few tests also read the editor's components or call its helpers directly.
 */
using System;
using System.IO;
using System.Linq;
using HeroEditor.Common;
using UnityEngine;
using Xunit;

// The character editor (scene `editor`): jobs H1-H10 and the rules they rest on.
public class EditorTests
{
    /// <summary>
    /// A new temporary persistentDataPath per test keeps saves and screenshots apart; the engine is
    /// stepped once before the editor is looked up, so every test begins from the state after the
    /// first frame.
    /// </summary>
    private static CharacterEditor Start()
    {
        Application.persistentDataPath = Directory.CreateTempSubdirectory("editor").FullName;
        EditorScene.Build();
        Engine.Step();
        return UnityEngine.Object.FindObjectOfType<CharacterEditor>();
    }

    // Runs the commands, then `screen`: all they printed
    private static string Run(params string[] commands)
    {
        // Because "screen" is appended, every call ends with a full dump, and even Run() with no
        // commands returns the current state; output is read after each command and the pieces are
        // joined in order.
        return string.Concat(commands.Append("screen").Select(x =>
        {
            Runner.Execute(x);
            return Runner.Output;
        }));
    }

    [Fact]
    public void H1_StartBuildsCharacterAndListsCollections()
    {
        var editor = Start();
        var screen = Run();

        // Bold entries are group headers and index 0 is Empty, so the select indices used below
        // count the headers too: 1 is the Basic header, 3 is Orc and 5 is Skeleton.
        Assert.Equal(new[] { "Empty", "<b>Basic</b>", "Human [Paint]", "Orc", "<b>Extra</b>", "Skeleton" }, editor.HeadDropdown.options.Select(x => x.text));
        Assert.Contains("HeadDropdown: Human [Paint]", screen);
        Assert.Contains("MeleeWeapon1HDropdown: Sword", screen);
        Assert.Contains("Character/Head: Human [Paint] #FFFFFFFF paint", screen);
        Assert.Contains("Body/Torso: Human [Paint]/Torso", screen);
        Assert.Contains("animation layer Melee1H", screen);

        // The open list: headers can't be picked, hovering an entry shows it, moving out puts the chosen one back
        screen = Run("click HeadDropdown", "wait 0.1", "select HeadDropdown 1", "hover HeadDropdown 5");
        Assert.Contains("Item 1: <b>Basic</b> (not interactable) | Item 2: Human [Paint] (on)", screen);
        Assert.Contains("Item 1: <b>Basic</b> is not interactable", screen);
        Assert.Contains("Character/Head: Skeleton", screen);
        Assert.Contains("Character/Head: Human [Paint] #FFFFFFFF paint", Run("leave HeadDropdown"));
    }

    /// <summary>
    /// For the head, index 0 removes the part, which prints as a dash.
    /// </summary>
    [Theory]
    [InlineData("HeadDropdown 3", "Character/Head: Orc #FFFFFFFF\n")]
    [InlineData("HeadDropdown 0", "Character/Head: - ")]
    [InlineData("BodyDropdown 4", "Body/Torso: Skeleton/Torso")]
    [InlineData("HelmetDropdown 2", "Character/Helmet: Knight")]
    [InlineData("ArmorDropdown 5", "Armor/Leg: Samurai/Leg")]
    [InlineData("BackDropdown 4", "Character/Back: Wings [Paint]")]
    public void H2_DropdownShowsPartOrRemovesIt(string select, string expected)
    {
        Start();

        // Carriage returns are dropped so the Orc row can end with a plain newline, which proves
        // no paint suffix follows the colour as it does for the painted Human head.
        Assert.Contains(expected, Run("select " + select).Replace("\r", ""));
    }

    /// <summary>
    /// Each weapon sets the character's weapon type and the animation layer to match, and the third
    /// string checks one part of it; a shield keeps Melee1H, and the Katana row expects the editor
    /// to report that it has no trail sprite.
    /// </summary>
    [Theory]
    [InlineData("MeleeWeapon2HDropdown 2", "Melee2H", "PrimaryMeleeWeaponTrail: Greatsword")]
    [InlineData("MeleeWeaponPairedDropdown 2", "MeleePaired", "SecondaryMeleeWeapon: Axe [Paint]")]
    [InlineData("MeleeWeapon1HDropdown 5", "Melee1H", "Trail sprite not found for: Katana")]
    [InlineData("BowDropdown 2", "Bow", "Bow/Limb: Longbow/Limb")]
    [InlineData("Firearms1HDropdown 2", "Firearms1H", "Firearms/Slide: Pistol/Slide")]
    [InlineData("Firearms2HDropdown 2", "Firearms2H", "Firearms/Frame: Rifle/Frame")]
    [InlineData("ShieldDropdown 2", "Melee1H", "Character/Shield: Round")]
    public void H3_WeaponSetsWeaponTypeAndResetsAnimation(string select, string weaponType, string expected)
    {
        Start();

        var screen = Run("select " + select);

        Assert.Contains($"Character: {weaponType},", screen);
        Assert.Contains("animation layer " + weaponType, screen);
        Assert.Contains(expected, screen);
    }

    /// <summary>
    /// Rows are command sequences split on '|'. A two-handed weapon empties the one-handed
    /// dropdown, a shield and a two-handed weapon empty each other, paired melee empties the shield
    /// but keeps the sword, a bow is emptied by a one-handed pick, and a shield picked with a
    /// pistol leaves the pistol and Firearms1H in place.
    /// </summary>
    [Theory]
    [InlineData("MeleeWeapon2HDropdown 2", "MeleeWeapon1HDropdown: Empty", "MeleeWeapon2HDropdown: Greatsword")]
    [InlineData("ShieldDropdown 2|MeleeWeapon2HDropdown 2", "ShieldDropdown: Empty", "MeleeWeapon2HDropdown: Greatsword")]
    [InlineData("MeleeWeapon2HDropdown 2|ShieldDropdown 2", "MeleeWeapon2HDropdown: Empty", "ShieldDropdown: Round")]
    [InlineData("ShieldDropdown 2|MeleeWeaponPairedDropdown 2", "ShieldDropdown: Empty", "MeleeWeapon1HDropdown: Sword")]
    [InlineData("Firearms1HDropdown 2|ShieldDropdown 2", "Firearms1HDropdown: Pistol", "Character: Firearms1H")]
    [InlineData("BowDropdown 2|MeleeWeapon1HDropdown 3", "BowDropdown: Empty", "MeleeWeapon1HDropdown: Sword")]
    public void WeaponDropdownsClearEachOther(string selects, string expected1, string expected2)
    {
        Start();

        var screen = Run(selects.Split('|').Select(x => "select " + x).ToArray());

        Assert.Contains(expected1, screen);
        Assert.Contains(expected2, screen);
    }

    [Fact]
    public void H4_ArmorPartsView()
    {
        Start();

        // In the armor-parts grid, upper armor sets the arms, gloves the hands and the torso
        // dropdown the torso, while the legs print as a dash; the weapon is drawn with alpha 0x40
        // (64/255, about 0.25) in this view.
        var screen = Run("click ArmorParts", "select UpperArmorDropdown 2", "select GlovesDropdown 3", "select ArmorTorsoDropdown 5");

        Assert.Contains("Open: Editor, GridArmorParts", screen);
        Assert.Contains("Armor/ArmL: Knight/ArmL", screen);
        Assert.Contains("Armor/HandL: Leather [Paint]/HandL", screen);
        Assert.Contains("Armor/Torso: Samurai/Torso", screen);
        Assert.Contains("Armor/Leg: - ", screen);
        Assert.Contains("Character/PrimaryMeleeWeapon: Sword #FFFFFF40", screen);
    }

    /// <summary>
    /// Each row is a '|' sequence, and no step may log an exception. Clearing upper armor after a
    /// full set removes the torso but keeps the legs; a full set picked after single parts brings
    /// both hands back to that set; after Reset, a single leg leaves the upper dropdown empty.
    /// </summary>
    [Theory]
    [InlineData("select ArmorDropdown 2|click ArmorParts|select UpperArmorDropdown 0", "Armor/Torso: - ", "Armor/Leg: Knight/Leg")]
    [InlineData("click ArmorParts|select LowerArmorDropdown 5|select BootsDropdown 2", "Armor/Pelvis: Samurai/Pelvis", "Armor/Shin: Knight/Shin")]
    [InlineData("select ArmorDropdown 2|click ArmorParts|select ArmorHandLDropdown 3|click ArmorParts|select ArmorDropdown 5|select ArmorDropdown 2", "Armor/HandL: Knight/HandL", "Armor/HandR: Knight/HandR")]
    [InlineData("select ArmorDropdown 2|click Reset|click ArmorParts|select ArmorLegDropdown 3", "UpperArmorDropdown: Empty", "Armor/Leg: Leather [Paint]/Leg")]
    public void ArmorPartsSetAndRemove(string commands, string expected1, string expected2)
    {
        Start();

        var screen = Run(commands.Split('|'));

        Assert.DoesNotContain("Exception", screen);
        Assert.Contains(expected1, screen);
        Assert.Contains(expected2, screen);
    }

    [Fact]
    public void H5_PaletteColorsPaintedParts()
    {
        Start();

        // Opening a palette prints its name and selected colour, and the head palette remembers
        // Tan after it is closed.
        Assert.Contains("Open: SkinPalette, selected colour: White", Run("click OpenPaletteHead"));
        Assert.Contains("Character/Head: Human [Paint] #D1996BFF paint", Run("click Tan", "click ClosePalette"));
        Assert.Contains("Open: CommonPalette", Run("click OpenPaletteHair"));
        Assert.Contains("Character/Hair: Short [Paint] #FF0000FF paint", Run("click Red", "click ClosePalette"));
        Assert.Contains("Open: SkinPalette, selected colour: Tan", Run("click OpenPaletteHead"));

        // The Orc head is not paintable: its palette button is disabled and it keeps plain white
        // with no paint suffix.
        var screen = Run("click ClosePalette", "select HeadDropdown 3", "click OpenPaletteHead");

        Assert.Contains("Button OpenPaletteHead is not interactable", screen);
        Assert.Contains("Character/Head: Orc #FFFFFFFF\n", screen.Replace("\r", ""));
    }

    [Fact]
    public void H6_HairMaskFlipReset()
    {
        Start();

        // Mask option 1 follows the helmet and option 2 the head; Flip mirrors the mask's scale to
        // -1. Reset then clears helmet and weapon, returns the mask to Head Mask, and also clears
        // a chosen firearm.
        Assert.Contains("hair mask HelmetMask (Knight)", Run("select HelmetDropdown 2", "select HairMaskDropdown 1"));
        Assert.Contains("hair mask HeadMask (Human [Paint]), scale 1", Run("select HairMaskDropdown 2"));
        Assert.Contains("scale -1", Run("click Flip"));

        var screen = Run("click Reset");

        Assert.Contains("Character/Helmet: - ", screen);
        Assert.Contains("Character/PrimaryMeleeWeapon: - ", screen);
        Assert.Contains("HairMaskDropdown: Head Mask", screen);

        screen = Run("select Firearms1HDropdown 2", "click Reset");

        Assert.Contains("Firearms1HDropdown: Empty", screen);
        Assert.Contains("Firearms/Frame: - ", screen);
    }

    [Fact]
    public void H7_SaveLoadAndLoadOtherCharacter()
    {
        Start();

        var path = Application.persistentDataPath + "/c.json";
        var saved = Run("select HelmetDropdown 4", "click OpenPaletteHelmet", "click Blue", "click ClosePalette", "select ArmorDropdown 3", "select Firearms2HDropdown 4", "select HairMaskDropdown 1");

        // Saving, resetting and loading must print exactly the dump from before the save, so
        // helmet colour, armor, firearm and mask all round-trip through the file.
        Assert.Equal(saved, Run("save " + path, "click Reset", "load " + path));

        // LoadOther brings in a second character; loading it again after Reset must give an
        // identical dump.
        var other = Run("click LoadOther");

        Assert.Contains("HeadDropdown: Skeleton", other);
        Assert.Contains("Character/Hair: Long [Paint] #CC331AFF paint", other);
        Assert.Contains("Character: Melee2H", other);
        Assert.Contains("animation layer Melee2H", other);
        Assert.Equal(other, Run("click Reset", "click LoadOther"));
    }

    [Theory]
    [InlineData(null, "FileNotFoundException")]
    [InlineData("{}", "KeyNotFoundException")]
    public void FailedLoadLeavesCharacter(string file, string exception)
    {
        Start();

        var path = Application.persistentDataPath + "/c.json";
        var before = Run();

        if (file != null) File.WriteAllText(path, file);

        var screen = Run("load " + path);

        Assert.Contains(exception, screen);
        Assert.EndsWith(before, screen);
        Assert.DoesNotContain(Engine.SceneObjects, x => x.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void H8_NavigateOpensUrl()
    {
        Start();

        Assert.Contains("https://store.example/packages/hero-editor", Run("click Navigate"));
    }

    [Fact]
    public void H9_ScreenshotsAndTransformHelper()
    {
        var editor = Start();

        // Key S writes two PNGs under Screenshots; they are sorted before comparing because
        // Directory.GetFiles gives no fixed order.
        Run("key S");

        var files = Directory.GetFiles(Application.persistentDataPath + "/Screenshots", "*.png", SearchOption.AllDirectories).Select(Path.GetFileName);

        Assert.Equal(new[] { "Screenshot-Transparent.png", "Screenshot.png" }, files.OrderBy(x => x));
        Assert.Equal(new Vector3(0.012f, 0.568f, 0), editor.Character.EarsRenderer.transform.localPosition);
    }

    [Fact]
    public void H10_Helpers()
    {
        var editor = Start();
        var entry = editor.SpriteCollection.Armor[0];
        var copy = SpriteHelper.CopyNotReadableSprite(entry.GetSprite("Torso"));
        // NameFormatter is looked up by name in the editor's assembly through reflection.
        var humanize = typeof(SpriteHelper).Assembly.GetType("NameFormatter").GetMethod("Humanize");

        // The copy must hold the same pixels as the source sprite's texture, and ClearTexture must
        // set every pixel to transparent.
        Assert.Equal(entry.Sprite.texture.GetPixels(), copy.GetPixels());
        SpriteHelper.ClearTexture(copy);
        Assert.All(copy.GetPixels(), x => Assert.Equal(Color.clear, x));
        // Config holds key=value lines separated by the platform newline, which ConfigToDictionary
        // parses.
        entry.Config = "Muzzle=0.5" + Environment.NewLine + "Fire=Flash";
        Assert.Equal("Flash", entry.ConfigToDictionary["Fire"]);
        // Humanize splits camel case and digits into words but leaves an all-capitals word such as
        // HP whole.
        Assert.Equal("Melee Weapon 1 H", humanize.Invoke(null, new object[] { "MeleeWeapon1H" }));
        Assert.Equal("HP", humanize.Invoke(null, new object[] { "HP" }));
    }
}
