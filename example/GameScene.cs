/*
 * Builds the game scene in code and then describes it as text. Build resets the engine and poses
 * as an Android device at 1920×1080. It creates the singleton controllers in Awake order, then the
 * camera rig, sprite collection, playspace, prefabs, player and the UI screens, writing private
 * fields by name through Runner.Set. Sibling order decides drawing, so the backdrops, popups and
 * top bar are created, or moved last, in a set order. ScreenText reads the built objects back by
 * name and child index to report the active screen, HUD values, player, enemies, spawned pick-ups
 * and running animations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Assets.HeroEditor.Common.CharacterScripts;
using DG.Tweening;
using HeroEditor.Common;
using HeroEditor.Common.Enums;
using TMPro;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The `game` scene, built in code as Unity's scene loader would load it: the objects the scripts
/// find or are handed (singletons first), their serialized fields, the prefabs, placeholder sprites
/// and clips, and every button wired to the method its name says.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Set early in Build because Backdrop wires every backdrop to its UIHide.
    /// </summary>
    private static UIController _uiController;
    /// <summary>
    /// Filled by NewScreen with one screen object per UIType; ScreenText looks up the active screen
    /// here.
    /// </summary>
    private static readonly Dictionary<UIController.UIType, GameObject> Screens = new Dictionary<UIController.UIType, GameObject>();
    /// <summary>
    /// Keyed by name only, so the first size asked for wins and equal names share one Sprite. For
    /// example, "Paper" is shared by the selection asset and the toggle button, and all three
    /// background tiles share "Background".
    /// </summary>
    private static readonly Dictionary<string, Sprite> SpriteCache = new Dictionary<string, Sprite>();
    /// <summary>
    /// The game screen's panel, whose buttons and intro texts ScreenText lists.
    /// </summary>
    private static GameObject _hud;

    public static void Build()
    {
        Engine.NewScene();
        Application.platform = RuntimePlatform.Android;
        Application.isEditor = false;
        Screen.width = 1920;
        Screen.height = 1080;
        // Both caches are static, so they must be cleared here or a rebuild would hand out objects
        // from the previous scene.
        Screens.Clear();
        SpriteCache.Clear();

        // Singletons (creation order is Awake order)
        var gameController = New("GameController").AddComponent<GameController>();
        Set(gameController, "_androidURL", "https://store.example/details?id=com.samplestudio.roshambo");
        Set(gameController, "_iOSURL", "https://apps.example/app/roshambo/id1000000001");
        Set(gameController, "_freezeDuration", 0.05f);

        // Its Awake loads or creates the save, so the save data exists before any component
        // created after it wakes.
        New("SaveGameController").AddComponent<SaveGameController>();

        var audioController = New("AudioController").AddComponent<AudioController>();
        Set(audioController, "_backgroundMusicAudioSource", New("Music", audioController.transform).AddComponent<AudioSource>());
        Set(audioController, "_soundEffectsAudioSource", New("SoundEffects", audioController.transform).AddComponent<AudioSource>());
        Set(audioController, "_backgroundMusicAudioClip", Clip("BackgroundMusic"));
        Set(audioController, "_buttonClickAudioClip", Clip("ButtonClick"));
        // The three clips that PlayRandomSwordSoundEffect picks from.
        Set(audioController, "_swordAudioClipArray", new[] { Clip("Sword1"), Clip("Sword2"), Clip("Sword3") });
        Set(audioController, "_battleCryAudioClip", Clip("BattleCry"));
        Set(audioController, "_arrowAudioClip", Clip("Arrow"));
        Set(audioController, "_coinAudioClip", Clip("Coin"));
        Set(audioController, "_healAudioClip", Clip("Heal"));

        var assetController = New("AssetController").AddComponent<AssetController>();
        var selectionSprites = ScriptableObject.CreateInstance<SelectionSpriteAsset>();
        selectionSprites.SelectionSpriteDictionary[PlayerController.Selection.Rock] = Sprite("Rock");
        selectionSprites.SelectionSpriteDictionary[PlayerController.Selection.Paper] = Sprite("Paper");
        selectionSprites.SelectionSpriteDictionary[PlayerController.Selection.Scissors] = Sprite("Scissors");
        Set(assetController, "_selectionSpriteAsset", selectionSprites);
        // Damage and defense of an enemy by advantage: enemy advantage, neutral, player advantage
        Set(assetController, "_easyEnemyAsset", Enemies(10f, 0.5f, 5f, 0.25f, 2f, 0f));
        // Enemies reads the six values as (damage, defense) pairs, so a medium enemy deals 15 with
        // enemy advantage, 8 when neutral and 4 with player advantage.
        Set(assetController, "_mediumEnemyAsset", Enemies(15f, 0.6f, 8f, 0.35f, 4f, 0.1f));
        Set(assetController, "_hardEnemyAsset", Enemies(20f, 0.7f, 12f, 0.45f, 6f, 0.2f));

        var adController = New("AdController").AddComponent<AdController>();
        Set(adController, "_appID", "ca-app-pub-0000000000000000~0000000000");
        Set(adController, "_interstitialID", "ca-app-pub-0000000000000000/0000000001");
        Set(adController, "_rewardBasedVideoID", "ca-app-pub-0000000000000000/0000000002");

        var analytics = New("UnityAnalyticsController");
        analytics.AddComponent<AnalyticsTracker>();
        analytics.AddComponent<UnityAnalyticsController>();

        // Only created here; its fields are set further down, once the enemy prefab exists.
        var enemyController = New("EnemyController").AddComponent<EnemyController>();

        // Camera, with the D-pad and the shredders that move with it
        var cameraObject = New("Main Camera");
        cameraObject.tag = "MainCamera";
        // At z -10 the camera looks at the z 0 plane where the characters stand.
        cameraObject.transform.position = new Vector3(0f, 0f, -10f);
        var camera = cameraObject.AddComponent<Camera>();
        camera.orthographic = true;
        // An orthographic size of 5 shows 10 units of height, which at 1920×1080 is about 17.8
        // units of width.
        camera.orthographicSize = 5f;
        Set(cameraObject.AddComponent<FollowPlayer>(), "_lerpSpeed", 5f);

        // As a child of the camera at local z 10, it sits at world z 0, 3.5 below the view's
        // centre, and follows the camera. Its 17.5-wide collider spans almost the whole view.
        var dPadObject = New("DPad", cameraObject.transform, new Vector3(0f, -3.5f, 10f));
        dPadObject.AddComponent<BoxCollider2D>().size = new Vector2(17.5f, 2f);
        var dPad = dPadObject.AddComponent<DPad>();
        Set(dPad, "_centerTransform", New("Center", dPadObject.transform).transform);

        foreach (var side in new[] { -1, 1 })
        {
            // At local x ±12 the shredders sit beyond the view's half-width of about 8.9, so their
            // 1×20 colliders stay off screen while moving with the camera.
            var shredder = New(side < 0 ? "ShredderLeft" : "ShredderRight", cameraObject.transform, new Vector3(12f * side, 0f, 10f));
            shredder.AddComponent<BoxCollider2D>().size = new Vector2(1f, 20f);
            shredder.AddComponent<Shredder>();
        }

        // The kit's sprite collection: the bow the player switches to
        var spriteCollection = New("SpriteCollection").AddComponent<SpriteCollection>();

        // Every public List<SpriteGroupEntry> field gets an empty list; only Bow receives an
        // entry.
        foreach (var field in typeof(SpriteCollection).GetFields().Where(x => x.FieldType == typeof(List<SpriteGroupEntry>)))
        {
            field.SetValue(spriteCollection, new List<SpriteGroupEntry>());
        }

        spriteCollection.ScanFolderTags = new List<string>();
        // Its part sprites, Limb and Riser, carry the same names as the character's two bow
        // renderers.
        spriteCollection.Bow.Add(new SpriteGroupEntry("ShortBow", "Basic", Sprite("ShortBow"), new List<Sprite> { Sprite("Limb"), Sprite("Riser") }));

        var playerSpawns = New("PlayerSpawns").AddComponent<PlayerSpawnsParentTransform>();

        var playspace = New("Playspace").AddComponent<Playspace>();
        var backgrounds = new SpriteRenderer[3];

        for (var i = 0; i < 3; i++)
        {
            // Three tiles sit at x -10, 0 and 10 with z 1. Each uses one shared sprite of 160×160
            // pixels at 16 per unit, so it is 10 units wide, matching _backgroundImageSize.
            backgrounds[i] = New("Background" + i, playspace.transform, new Vector3(10f * (i - 1), 0f, 1f)).AddComponent<SpriteRenderer>();
            backgrounds[i].sprite = Sprite("Background", 10f, 10f);
        }

        Set(playspace, "_backgroundSpriteRendererArray", backgrounds);
        Set(playspace, "_backgroundImageSize", 10f);

        // Prefabs
        var coinPrefab = PickUp("Coin", typeof(Coin));
        var potionPrefab = PickUp("Potion", typeof(Potion));
        Set(potionPrefab.GetComponent<Potion>(), "_healAmount", 25f);

        var arrowPrefab = New("Arrow");
        arrowPrefab.tag = "Arrow";
        arrowPrefab.AddComponent<SpriteRenderer>().sprite = Sprite("ArrowProjectile", 1f, 0.25f);
        arrowPrefab.AddComponent<BoxCollider2D>().size = new Vector2(1f, 0.25f);
        // With no gravity an arrow keeps its height, and its collider matches the 1×0.25 sprite.
        arrowPrefab.AddComponent<Rigidbody2D>().gravityScale = 0f;
        Engine.Prefab(arrowPrefab);

        var wallPrefab = New("Wall");
        wallPrefab.tag = "Wall";
        // A size of 0.5×2 units becomes an 8×32 pixel texture.
        wallPrefab.AddComponent<SpriteRenderer>().sprite = Sprite("WallStones", 0.5f, 2f);
        wallPrefab.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 2f);
        var wall = wallPrefab.AddComponent<Wall>();
        Set(wall, "_selectionSpriteRenderer", New("Sign", wallPrefab.transform).AddComponent<SpriteRenderer>());
        Set(wall, "_xPositionOffset", -1.5f);
        Set(wall, "_yPositionOffset", 0f);
        Engine.Prefab(wallPrefab);

        // Starts at y -1, the same height as the player.
        var enemyPrefab = New("Enemy", null, new Vector3(0f, -1f, 0f));
        enemyPrefab.tag = "Enemy";
        var enemyAnimator = enemyPrefab.AddComponent<Animator>();
        // The first time, 0.05, equals the _timeBeforeFreeze set below.
        enemyAnimator.AddEvent("DieBack", 0.05f, "CallFreeze");
        enemyAnimator.AddEvent("DieBack", 0.5f, "LetEnemyControllerKnowEnemyIsDead");
        // The character's Body group becomes child 0 and Sign becomes child 1. ScreenText reads an
        // enemy's sign sprite from child 1, so this order must stay.
        AddCharacter(enemyPrefab, enemyAnimator, "Axe");
        New("Sign", enemyPrefab.transform).AddComponent<SpriteRenderer>();
        // The enemy also gets a SpriteRenderer on its root, besides the ones under Body and Sign.
        enemyPrefab.AddComponent<SpriteRenderer>();
        enemyPrefab.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        var enemy = enemyPrefab.AddComponent<Enemy>();
        Set(enemy, "_baseHealth", 20f);
        Set(enemy, "_damageTimeBuffer", 0.5f);
        Set(enemy, "_moveSpeed", 2f);
        Set(enemy, "_timeBeforeFreeze", 0.05f);
        Set(enemy, "_incrementHealth", 1.1f);
        Set(enemy, "_incrementHealthFrequency", 100f);
        Set(enemy, "_incrementDamage", 1.1f);
        Set(enemy, "_incrementDamageFrequency", 100f);
        Set(enemy, "_potionSpawnChance", 0.2f);
        Set(enemy, "_coinSpawnChance", 0.5f);
        Set(enemy, "_coinPrefab", coinPrefab);
        Set(enemy, "_potionPrefab", potionPrefab);
        Set(enemy, "_coinSpawnAttempts", 3);
        Engine.Prefab(enemyPrefab);

        // Configured here because _enemyPrefabArray needs the enemy prefab built above.
        Set(enemyController, "_baseSpawnFrequency", 3f);
        Set(enemyController, "_potentialBaseSpawnLikelihoodArray", new[] { 0.5f, 0.6f, 0.7f });
        Set(enemyController, "_incrementSpawnFrequency", 0.1f);
        Set(enemyController, "_frequencyOfSpawnIncrement", 50f);
        Set(enemyController, "_incrementSpawnLikelihood", 0.05f);
        Set(enemyController, "_frequencyOfSpawnLikelihoodIncrement", 50f);
        Set(enemyController, "_enemyPrefabArray", new[] { enemyPrefab });
        Set(enemyController, "_spawnPositionBuffer", 11f);
        Set(enemyController, "_maximumSpawnFrequency", 1f);
        Set(enemyController, "_maximumSpawnLikelihood", 0.9f);
        Set(enemyController, "_maximumNumberOfDeadEnemies", 3);

        // The player
        var playerObject = New("Player", null, new Vector3(0f, -1f, 0f));
        playerObject.tag = "Player";
        var playerAnimator = playerObject.AddComponent<Animator>();
        // Same order as the enemy: Body is child 0 and Sign is child 1, which ScreenText reads for
        // the player's sign.
        AddCharacter(playerObject, playerAnimator, "Sword");
        New("Sign", playerObject.transform).AddComponent<SpriteRenderer>();
        playerObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        var player = playerObject.AddComponent<PlayerController>();

        // UI
        _uiController = New("UIController").AddComponent<UIController>();
        var canvasObject = Ui("Canvas", _uiController.transform);
        canvasObject.gameObject.AddComponent<Canvas>();
        var canvas = canvasObject.transform;
        // Created as the canvas's first child, so every screen created after it draws over it.
        var background = Backdrop("Background", canvas);
        Set(_uiController, "_uiBackgroundGO", background.gameObject);
        Set(_uiController, "_hideAllExceptFirstUIOnLaunch", true);

        // Game
        var uiGame = NewScreen<UIGame>(UIController.UIType.Game, canvas, 0, 0);
        // NewScreen gives each screen a Panel as child 0, and all of the screen's content goes
        // under it.
        var gamePanel = uiGame.transform.GetChild(0);
        _hud = gamePanel.gameObject;
        // The health and experience texts and bars are read back by name for ScreenText's HUD
        // line.
        var health = Text("Health", gamePanel, "100");
        var healthBar = Ui("HealthBar", gamePanel);
        var experience = Text("Experience", gamePanel, "0/50");
        var experienceBar = Ui("ExperienceBar", gamePanel);
        // The experience bar starts empty at x scale 0; ScreenText's Bar prints this scale.
        experienceBar.localScale = new Vector3(0f, 1f, 1f);
        Button("Pause", gamePanel, _uiController.UIPause);
        Button("Nuke", gamePanel, player.Nuke);
        // Created without an action; the ToggleButton is added next, and its method becomes the
        // listener.
        var toggle = Button("Toggle", gamePanel, null);
        toggle.image.sprite = Sprite("Paper");
        toggle.onClick.AddListener(toggle.gameObject.AddComponent<ToggleButton>().ToggleSelection);
        var shoot = Button("Shoot", gamePanel, null);
        // Fill is added before the count text; Count finds the text by the name Arrows under the
        // Shoot button.
        Ui("Fill", shoot.transform);
        var arrows = Text("Arrows", shoot.transform, "0");
        shoot.onClick.AddListener(shoot.gameObject.AddComponent<ShootButton>().Shoot);
        // The Wall button follows the Shoot button's layout: Fill, then a Walls count text that
        // Count reads.
        var wallButton = Button("Wall", gamePanel, null);
        Ui("Fill", wallButton.transform);
        var walls = Text("Walls", wallButton.transform, "0");
        wallButton.onClick.AddListener(wallButton.gameObject.AddComponent<WallButton>().SpawnWall);
        var roshambo = new[] { "Rock", "Paper", "Scissors" }.Select(x => (Transform)Text(x + "Text", gamePanel, x + "!").rectTransform).ToArray();
        var begin = Text("BeginText", gamePanel, "Begin!").rectTransform;

        // The intro texts have names ending in Text, which ScreenText's "shows" line filters for.
        // They start at scale 0, so Visible hides them until they are scaled up.
        foreach (var intro in roshambo.Append(begin))
        {
            intro.localScale = Vector3.zero;
        }

        var superchargeText = Text("SuperchargeText", gamePanel, "Supercharge!");
        Set(superchargeText.gameObject.AddComponent<SuperchargeText>(), "_animationLength", 1f);
        Set(superchargeText.GetComponent<SuperchargeText>(), "_ease", Ease.Linear);

        Set(player, "_dPad", dPad);
        Set(player, "_baseMoveSpeed", 3f);
        Set(player, "_incrementMoveSpeed", 0.3f);
        Set(player, "_baseDamage", 10f);
        Set(player, "_baseHealth", 100f);
        Set(player, "_incrementDamage", 1.25f);
        Set(player, "_incrementHealth", 1.25f);
        Set(player, "_baseExperiencePerSupercharge", 50f);
        Set(player, "_incrementExperiencePerSupercharge", 5f);
        Set(player, "_experiencePerKill", 10f);
        Set(player, "_baseSuperchargeStatBoost", 2f);
        Set(player, "_incrementSuperchargeStatBoost", 1.1f);
        Set(player, "_baseSuperchargeLength", 5f);
        Set(player, "_incrementSuperchargeLength", 1f);
        Set(player, "_currentSelection", PlayerController.Selection.Rock);
        Set(player, "_scorePerKillArray", new[] { 10, 20, 30 });
        Set(player, "_healthTextMeshProUgui", health);
        Set(player, "_experienceTextMeshProUgui", experience);
        Set(player, "_slowMotionTimeScale", 0.25f);
        Set(player, "_healthBarRectTransform", healthBar);
        Set(player, "_experienceBarRectTransform", experienceBar);
        Set(player, "_healthAndExperienceEase", Ease.OutCubic);
        Set(player, "_arrowPrefab", arrowPrefab);
        Set(player, "_bowFireDelay", 0.25f);
        Set(player, "_arrowSpeed", 15f);
        Set(player, "_baseArrowDamage", 10f);
        Set(player, "_incrementArrowDamage", 1.5f);
        Set(player, "_horizontalArrowSpawnOffset", 1f);
        Set(player, "_verticalArrowSpawnOffset", 0.25f);
        Set(player, "_baseArrowReloadTime", 1f);
        Set(player, "_incrementReloadTime", 0.1f);
        Set(player, "_nukeReloadTime", 30f);
        Set(player, "_baseWallReloadTime", 5f);
        Set(player, "_arrowReloadTime", 1f);
        Set(player, "_wallReloadTime", 5f);
        Set(player, "_wallPrefab", wallPrefab);
        Set(player, "_playerSpawnsParentTransform", playerSpawns.transform);
        Set(player, "_numberOfArrowsTextMeshProUgui", arrows);
        Set(player, "_numberOfWallsTextMeshProUgui", walls);
        Set(player, "_baseWallHealth", 50f);
        Set(player, "_wallHealthIncrement", 1.25f);
        Set(player, "_numberOfArrowsPerPurchase", 5);
        Set(player, "_numberOfWallsPerPurchase", 2);
        Set(player, "_superchargeScale", 1.5f);
        Set(player, "_roshamboTextTransformArray", roshambo);
        Set(player, "_roshamboTextAnimationTime", 0.5f);
        Set(player, "_roshamboTextAnimationEase", Ease.OutBack);
        Set(player, "_beginTextTransform", begin);
        Set(player, "_beginTextAnimationTime", 0.5f);
        Set(player, "_beginTextAnimationEase", Ease.OutBack);
        Set(player, "_startAnimationFadeOutTime", 0.25f);
        Set(player, "_startAnimationFadeOutEase", Ease.Linear);

        // Main menu
        var uiMainMenu = NewScreen<UIMainMenu>(UIController.UIType.MainMenu, canvas, 0, 0);
        var menuPanel = uiMainMenu.transform.GetChild(0);
        var title = Text("Title", menuPanel, "Rock Paper Scissors Brawler");
        // Animate also turns on animate-on-start with a 1 s delay; the tuple values are boxed to
        // object to fit its params array.
        Animate(title.gameObject.AddComponent<UITextColorAnimator>(), 1f, ("_animationColor", (object)ColorExtension.Gold));
        Animate(Text("Subtitle", menuPanel, "Tap Play to fight!").gameObject.AddComponent<UITextAlphaAnimator>(), 1f, ("_animationAlpha", (object)0.3f));
        var play = Button("Play", menuPanel, _uiController.UIDifficultySelect);
        Animate(play.gameObject.AddComponent<UIImageColorAnimator>(), 1f, ("_animationColor", (object)ColorExtension.Yellow));
        Button("Shop", menuPanel, _uiController.UIShop);
        Button("Options", menuPanel, _uiController.UIOptions);
        Button("Credits", menuPanel, _uiController.UICredits);
        var crossPromotion = Button("CrossPromotion", menuPanel, _uiController.UICrossPromotion);
        Animate(crossPromotion.gameObject.AddComponent<TransformPositionAnimator>(), 1f, ("_animationPosition", (object)new Vector2(0f, 10f)), ("_repeat", (object)false));
        // Created early because the RewardVideo button needs its method. It is moved to the last
        // sibling later, so it draws above the screens made after it.
        var uiConfirm = NewScreen<UIConfirm>(UIController.UIType.Confirm, canvas, 2, 1);
        var rewardVideo = Button("RewardVideo", menuPanel, uiConfirm.RewardBasedVideoAd);
        Animate(rewardVideo.gameObject.AddComponent<TransformScaleAnimator>(), 1f, ("_animationScale", (object)new Vector2(1.1f, 1.1f)));

        // Difficulty select
        var uiDifficultySelect = NewScreen<UIDifficultySelect>(UIController.UIType.DifficultySelect, canvas, 0, 0);
        var difficultyPanel = uiDifficultySelect.transform.GetChild(0);
        Text("Title", difficultyPanel, "Select Difficulty");
        Button("Easy", difficultyPanel, uiDifficultySelect.Easy);
        var medium = Button("Medium", difficultyPanel, uiDifficultySelect.Medium);
        // Medium and Hard start grey, and UIDifficultySelect receives both images along with the
        // unlock scores 100 and 300.
        medium.image.color = Color.gray;
        var hard = Button("Hard", difficultyPanel, uiDifficultySelect.Hard);
        hard.image.color = Color.gray;
        Button("Back", difficultyPanel, _uiController.UIHide);
        Set(uiDifficultySelect, "_mediumUnlockScore", 100);
        Set(uiDifficultySelect, "_hardUnlockScore", 300);
        Set(uiDifficultySelect, "_mediumButtonImage", medium.image);
        Set(uiDifficultySelect, "_hardButtonImage", hard.image);

        // Options
        var uiOptions = NewScreen<UIOptions>(UIController.UIType.Options, canvas, 0, 0);
        var optionsPanel = uiOptions.transform.GetChild(0);
        Text("Title", optionsPanel, "Options");
        // The slider hands its float value straight to the volume setter.
        Set(uiOptions, "_backgroundMusicSlider", Slider("Music", optionsPanel, uiOptions.SetBackgroundMusicVolume));
        Set(uiOptions, "_soundEffectsSlider", Slider("Effects", optionsPanel, uiOptions.SetSoundEffectsVolume));
        // The Toggle helper drops the bool, so SwitchVibrate and SwitchTutorial take no argument.
        Set(uiOptions, "_vibrateToggle", Toggle("Vibrate", optionsPanel, uiOptions.SwitchVibrate));
        Set(uiOptions, "_tutorialToggle", Toggle("Tutorial", optionsPanel, uiOptions.SwitchTutorial));
        Button("ResetGame", optionsPanel, uiOptions.ConfirmResetGame);
        Button("Back", optionsPanel, _uiController.UIHide);

        // Credits
        var uiCredits = NewScreen<UICredits>(UIController.UIType.Credits, canvas, 0, 0);
        var creditsPanel = uiCredits.transform.GetChild(0);
        Text("Title", creditsPanel, "Credits");
        Text("Content", creditsPanel, "Made by Sample Studio");
        Button("Studio", creditsPanel, uiCredits.IxdetroGames);
        Button("Social", creditsPanel, uiCredits.IxdetroGamesFacebook);
        Button("RateGame", creditsPanel, uiCredits.RateGame);
        Button("CrossPromotion", creditsPanel, _uiController.UICrossPromotion);
        Button("Back", creditsPanel, _uiController.UIHide);

        // Shop
        var uiShop = NewScreen<UIShop>(UIController.UIType.Shop, canvas, 0, 0);
        var shopPanel = uiShop.transform.GetChild(0);
        // UIInfo is created with the shop because the Info buttons need its methods; it is moved
        // last later on.
        var uiInfo = NewScreen<UIInfo>(UIController.UIType.Info, canvas, 2, 1);
        Text("Title", shopPanel, "Shop");
        // The seven items line up by index with infos, the base prices and the three text arrays.
        // For example, item 3, Arrows, has a base price of 16 and opens MoreArrowsInfo.
        var items = new[] { "Damage", "Armour", "Move Speed", "Arrows", "Arrow Damage", "Walls", "Wall Health" };
        var infos = new UnityAction[] { uiInfo.UpgradeDamageInfo, uiInfo.UpgradeArmorInfo, uiInfo.UpgradeMoveSpeedInfo, uiInfo.MoreArrowsInfo, uiInfo.UpgradeArrowsInfo, uiInfo.MoreWallsInfo, uiInfo.UpgradeWallsInfo };
        var prices = new TextMeshProUGUI[7];
        var owned = new TextMeshProUGUI[7];
        var factors = new TextMeshProUGUI[7];

        for (var i = 0; i < items.Length; i++)
        {
            var item = Ui("Item" + i, shopPanel);
            // A for-loop variable is shared by every lambda made in the loop, so without this copy
            // every Buy button would pass 7.
            var itemNumber = i;
            Text("Name" + i, item, items[i]);
            prices[i] = Text("Price" + i, item, "");
            owned[i] = Text("Owned" + i, item, "");
            factors[i] = Text("Factor" + i, item, "");
            Button("Buy" + i, item, () => uiShop.PurchaseUpgrade(itemNumber));
            // infos[i] is read now rather than inside a lambda, so it needs no copy.
            Button("Info" + i, item, infos[i]);
        }

        Button("Back", shopPanel, _uiController.UIHide);
        Set(uiShop, "_basePurchasePriceIntArray", new[] { 20, 20, 20, 16, 30, 16, 30 });
        Set(uiShop, "_purchasePriceTextMeshProUguiArray", prices);
        Set(uiShop, "_incrementPrice", 1.5f);
        Set(uiShop, "_arrowUnlockPrice", 50);
        Set(uiShop, "_wallUnlockPrice", 50);
        Set(uiShop, "_numberOfUpgradesOwnedTextMeshProUguiArray", owned);
        Set(uiShop, "_increaseFactorTextMeshProUguiArray", factors);

        // Popups over the middleground
        var middleground = Backdrop("Middleground", canvas);
        Set(_uiController, "_uiMiddlegroundGO", middleground.gameObject);

        var uiPause = NewScreen<UIPause>(UIController.UIType.Pause, canvas, 1, 1);
        var pausePanel = uiPause.transform.GetChild(0);
        var paused = Text("PausedText", pausePanel, "Paused");
        Set(paused.gameObject.AddComponent<TransformScalePauseAnimator>(), "_animationScale", new Vector2(1.2f, 1.2f));
        Button("Resume", pausePanel, _uiController.UIHide);
        Button("MainMenu", pausePanel, _uiController.UIMainMenu);

        var uiGameOver = NewScreen<UIGameOver>(UIController.UIType.GameOver, canvas, 1, 1);
        var gameOverPanel = uiGameOver.transform.GetChild(0);
        Text("Title", gameOverPanel, "Game Over");
        Set(uiGameOver, "_scoreTextMeshProUgui", Text("ScoreText", gameOverPanel, "Score: 0"));
        Set(uiGameOver, "_highScoreTextMeshProUgui", Text("HighScoreText", gameOverPanel, "High Score: 0"));
        Button("Retry", gameOverPanel, _uiController.UIGame);
        Button("MainMenu", gameOverPanel, _uiController.UIMainMenu);
        Button("OpenShop", gameOverPanel, uiGameOver.OpenShop);
        Button("CrossPromotion", gameOverPanel, _uiController.UICrossPromotion);

        var uiTutorial = NewScreen<UITutorial>(UIController.UIType.Tutorial, canvas, 2, 1);
        var tutorialPanel = uiTutorial.transform.GetChild(0);
        var pageTexts = new[]
        {
            "Touch left or right of the pad to walk and turn.",
            "Face an enemy to hit it; an enemy behind you hits harder.",
            "Rock beats scissors, scissors beat paper, paper beats rock: tap the sign button to switch.",
            "Kill enemies for score, experience and coins; spend coins in the shop."
        };
        var pages = new RectTransform[4];
        var pageArrows = new RectTransform[4][];

        for (var i = 0; i < 4; i++)
        {
            pages[i] = Ui("Page" + (i + 1), tutorialPanel);
            // Pages start at scale 0, so ScreenText treats them as hidden until they are scaled
            // up.
            pages[i].localScale = Vector3.zero;
            Text("PageText" + (i + 1), pages[i], pageTexts[i]);
            // Page two (i == 1) gets two arrows and every other page gets one, named Arrow1 and
            // Arrow2 under their page.
            pageArrows[i] = Enumerable.Range(1, i == 1 ? 2 : 1).Select(x => Ui("Arrow" + x, pages[i])).ToArray();
        }

        Button("NextPage", tutorialPanel, uiTutorial.NavigateThroughTutorial);
        Set(uiTutorial, "_displayTutorial", true);
        Set(uiTutorial, "_tutorialPageRectTransformArray", pages);
        Set(uiTutorial, "_newPageAnimationTime", 0.25f);
        Set(uiTutorial, "_newPageEase", Ease.OutBack);
        Set(uiTutorial, "_arrowPageTwoRectTransformArray", pageArrows[1]);
        Set(uiTutorial, "_arrowPageThreeRectTransformArray", pageArrows[2]);
        Set(uiTutorial, "_arrowPageFourRectTransformArray", pageArrows[3]);
        Set(uiTutorial, "_arrowAnimationTime", 0.3f);
        Set(uiTutorial, "_arrowAnimationYScale", 1.3f);
        Set(uiTutorial, "_arrowEase", Ease.OutSine);

        // Moved last so the confirm popup draws above the screens created after it.
        uiConfirm.transform.SetAsLastSibling();
        var confirmPanel = uiConfirm.transform.GetChild(0);
        Set(uiConfirm, "_titleText", Text("Title", confirmPanel, ""));
        Set(uiConfirm, "_contentText", Text("Content", confirmPanel, ""));
        Button("Yes", confirmPanel, uiConfirm.Yes);
        Button("No", confirmPanel, _uiController.UIHide);

        // Moved last after Confirm, so Info draws above that popup too.
        uiInfo.transform.SetAsLastSibling();
        var infoPanel = uiInfo.transform.GetChild(0);
        Set(uiInfo, "_titleText", Text("Title", infoPanel, ""));
        Set(uiInfo, "_contentText", Text("Content", infoPanel, ""));
        Set(uiInfo, "_okButton", Button("OK", infoPanel, _uiController.UIHide));

        var uiCrossPromotion = NewScreen<UICrossPromotion>(UIController.UIType.CrossPromotion, canvas, 2, 1);
        var crossPromotionPanel = uiCrossPromotion.transform.GetChild(0);
        Text("Title", crossPromotionPanel, "Try our other game!");
        Set(uiCrossPromotion, "_gameNameText", Text("GameName", crossPromotionPanel, ""));
        Set(uiCrossPromotion, "_gameImage", Ui("GameImage", crossPromotionPanel).gameObject.AddComponent<Image>());
        // One entry is made per name; Game derives the sprite name and the store addresses from
        // it.
        Set(uiCrossPromotion, "_crossPromotionGameDataList", new[] { "Sample Dash", "Sample Puzzle", "Sample Racer" }.Select(Game).ToList());
        Button("GetGame", crossPromotionPanel, uiCrossPromotion.Yes);
        Button("NoThanks", crossPromotionPanel, _uiController.UIHide);

        // Coins and score, over every screen
        var topBar = Ui("TopBar", canvas);
        var coins = Text("Coins", topBar, "0");
        Set(coins.gameObject.AddComponent<UIViewCoin>(), "_coinText", coins);
        var score = Text("Score", topBar, "0");
        Set(score.gameObject.AddComponent<UIViewScore>(), "_scoreText", score);

        // Debug overlay
        var debug = New("DebugController");
        var debugController = debug.AddComponent<DebugController>();
        var debugCanvas = Ui("DebugCanvas", debug.transform);
        debugCanvas.gameObject.AddComponent<Canvas>();
        Set(debugController, "_debugGO", Ui("Debug", debugCanvas).gameObject);
        Set(debug.AddComponent<DebugScreen>(), "_anchor", DebugController.AnchorType.BottomLeft);
        Set(debug.AddComponent<DebugFPS>(), "_anchor", DebugController.AnchorType.TopLeft);
        debug.AddComponent<DebugFile>();
        debug.AddComponent<DebugException>();
        debug.AddComponent<DebugButton>();

        var demo = New("Demo").AddComponent<Demo>();
        Set(demo, "_testBool", true);
        Set(demo, "_testInt", 7);
        Set(demo, "_testFloat", 0.5f);
        Set(demo, "_testString", "demo");
        Set(demo, "_testVector2", new Vector2(1f, 2f));
        Set(demo, "_testVector3", new Vector3(1f, 2f, 3f));
        Set(demo, "_testGameObject", demo.gameObject);
        Set(demo, "_testPrefab", coinPrefab);
        Set(demo, "_testTransform", demo.transform);
        Set(demo, "_testRectTransform", title.rectTransform);
        Set(demo, "_testImage", play.image);
        Set(demo, "_testButton", play);
        Set(demo, "_testSlider", uiOptions.GetComponentInChildren<Slider>());
        Set(demo, "_testTextMeshProUGUI", title);

        Runner.ScreenText = ScreenText;
        Engine.EndLoad();
    }

    #region What the screen shows

    /// <summary>
    /// Builds lines in this order: the active UI and its panel, the screen's texts and buttons, the
    /// HUD, then while playing the player, enemies and spawns, and finally animations and debug
    /// texts.
    /// </summary>
    private static string ScreenText()
    {
        var text = new StringBuilder();
        var active = _uiController.ActiveUI;
        // screen stays null for a type with no screen, and the panel part of the line is then left
        // out.
        Screens.TryGetValue(active, out var screen);
        var panel = screen == null ? null : (RectTransform)screen.transform.GetChild(0);
        text.AppendLine($"UI: {active}" + (panel == null ? "" : $" (panel at {panel.anchoredPosition}, scale {panel.localScale.x:0.00})"));

        // The game screen's panel is described through the HUD lines below instead.
        if (panel != null && active != UIController.UIType.Game)
        {
            AppendTexts(text, panel);
            text.AppendLine("  buttons: " + string.Join(", ", Buttons(panel)));
        }

        var player = Object.FindObjectOfType<PlayerController>();
        // Pause and Tutorial count as playing, so the game state is still reported under those
        // popups.
        var playing = active == UIController.UIType.Game || active == UIController.UIType.Pause || active == UIController.UIType.Tutorial;
        // GameObject.Find returns only active objects, so each named object must be active;
        // otherwise GetComponent is called on null.
        text.AppendLine($"HUD: score {Find("Score")} | coins {Find("Coins")}" + (playing ? $" | health {Find("Health")} ({Bar("HealthBar")}) | experience {Find("Experience")} ({Bar("ExperienceBar")})" : ""));

        if (playing)
        {
            // Child 1 is the Sign that Build adds after the character's Body.
            var sign = player.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite;
            var toggle = GameObject.Find("Toggle").GetComponent<Image>().sprite;
            var line = $"  sign {sign?.name} | toggle shows {toggle?.name} | weapon {player.GetComponent<Character>().WeaponType} | x {player.XPosition:0.0}{(player.FacingLeft ? " facing left" : " facing right")} | buttons: {string.Join(", ", Buttons(_hud.transform))}";
            text.AppendLine(line + Count("Shoot", "Arrows") + Count("Wall", "Walls"));
            // These are the playspace's three background tiles, with x rounded to whole units.
            var tiles = Object.FindObjectOfType<Playspace>().GetComponentsInChildren<SpriteRenderer>().Select(x => x.transform.position.x.ToString("0"));
            // A y below -100 is reported as hidden, and the scale is printed without its sign.
            text.AppendLine($"  hero {(player.transform.position.y < -100f ? "hidden" : "shown")}, scale {Math.Abs(player.transform.localScale.x):0.00}, damage {player.Damage:0.#} | camera x {Camera.main.transform.position.x:0.0} | background tiles at {string.Join(" ", tiles)}");
            // Only HUD texts whose names end in Text and that are not scaled to nothing are
            // listed, such as the intro texts once they grow.
            var shown = _hud.GetComponentsInChildren<TextMeshProUGUI>().Where(x => x.name.EndsWith("Text") && Visible(x.transform, _hud.transform)).Select(x => Clean(x.text)).ToList();

            if (shown.Any())
            {
                text.AppendLine("  shows: " + string.Join(" ", shown));
            }

            var enemies = Object.FindObjectsOfType<Enemy>();
            text.AppendLine($"  enemies: {enemies.Length}" + string.Concat(enemies.Select(x =>
                $" | x {x.transform.position.x:0.0} {x.transform.GetChild(1).GetComponent<SpriteRenderer>().sprite?.name} {x.CurrentAdvantageType}{(x.Dead ? " dead" : "")}")));
            var spawns = Object.FindObjectOfType<PlayerSpawnsParentTransform>().transform;
            // Spawned objects are counted by name with "(Clone)" removed, such as "2 Coin, 1
            // Potion", or "none" when there are none.
            var things = Enumerable.Range(0, spawns.childCount).Select(i => spawns.GetChild(i).name.Replace("(Clone)", "")).GroupBy(x => x).Select(x => x.Count() + " " + x.Key);
            text.AppendLine("  spawned: " + string.Join(", ", things.DefaultIfEmpty("none")) + $" | time x{Time.timeScale:0.##}");
        }

        // Every MonoBehaviour is tried; Animation returns null for types it does not list, and
        // those are dropped.
        var animations = Object.FindObjectsOfType<MonoBehaviour>().Select(Animation).Where(x => x != null).ToList();
        text.AppendLine("Animations: " + string.Join(", ", animations));

        foreach (var name in new[] { "Debug FPS", "Debug Screen" })
        {
            // Looked up by name; a missing object or an empty text adds no line.
            var debugText = GameObject.Find(name)?.GetComponent<TextMeshProUGUI>();

            if (debugText != null && debugText.text.Length > 0)
            {
                // The parent's name shows where the text sits, and line breaks become " / " to
                // keep it on one line.
                text.AppendLine($"{name} ({debugText.transform.parent.name}): {Clean(debugText.text).Trim().Replace("\n", " / ")}");
            }
        }

        // TrimEnd drops the final line break.
        return text.ToString().TrimEnd();
    }

    // Each part of the panel with its texts (a part of several texts on one line), buttons left out.
    private static void AppendTexts(StringBuilder text, Transform panel)
    {
        // Only the panel's direct children count as parts. A slider part adds its value, such as
        // "Music: 0.50", and a toggle part adds on or off.
        foreach (Transform part in panel)
        {
            // GetComponentInParent also checks the text's own object, so texts on or under a
            // button are left out.
            var texts = part.GetComponentsInChildren<TextMeshProUGUI>().Where(x => Visible(x.transform, panel) && x.GetComponentInParent<Button>() == null).Select(x => Clean(x.text)).ToList();
            var slider = part.GetComponent<Slider>();
            var toggle = part.GetComponent<Toggle>();

            if (slider != null)
            {
                texts.Add(slider.value.ToString("0.00"));
            }

            if (toggle != null)
            {
                texts.Add(toggle.isOn ? "on" : "off");
            }

            if (texts.Any())
            {
                text.AppendLine($"  {part.name}: {string.Join(" | ", texts)}");
            }
        }
    }

    private static IEnumerable<string> Buttons(Transform root)
    {
        return root.GetComponentsInChildren<Button>().Where(x => x.enabled && x.interactable && Visible(x.transform, root)).Select(x => x.name);
    }

    private static string Count(string button, string text)
    {
        var go = GameObject.Find(button);
        // Returns an empty string when the button is not found. Otherwise it returns something
        // like " | arrows 5", read from the child text named after the count.
        return go == null ? "" : $" | {text.ToLower()} {go.transform.Find(text).GetComponent<TextMeshProUGUI>().text}";
    }

    private static string Find(string name) => Clean(GameObject.Find(name).GetComponent<TextMeshProUGUI>().text);

    /// <summary>
    /// Prints two decimals of the x scale, so a full bar prints "bar 1.00".
    /// </summary>
    private static string Bar(string name) => $"bar {GameObject.Find(name).transform.localScale.x:0.00}";

    // Not scaled to nothing below the panel (intro texts, tutorial pages, the supercharge text).
    private static bool Visible(Transform t, Transform panel)
    {
        // Walks from t up to, but not including, panel; if panel is not an ancestor, the walk
        // checks every object up to the root.
        for (; t != null && t != panel; t = t.parent)
        {
            // The test is near zero rather than zero, so a scale just above 0 still counts as
            // hidden; the sign is ignored.
            if (Math.Abs(t.localScale.x) < 0.01f)
            {
                return false;
            }
        }

        return true;
    }

    private static string Animation(MonoBehaviour behaviour)
    {
        // Reports the property that each animator type changes; the three scale types share one
        // format.
        switch (behaviour)
        {
            case UIImageColorAnimator _:
                return $"{behaviour.name} colour {Hex(behaviour.GetComponent<Image>().color)}";
            case UITextColorAnimator _:
                return $"{behaviour.name} colour {Hex(behaviour.GetComponent<TextMeshProUGUI>().color)}";
            case UITextAlphaAnimator _:
                return $"{behaviour.name} alpha {behaviour.GetComponent<TextMeshProUGUI>().alpha:0.00}";
            case TransformScaleAnimator _:
            case TransformScalePauseAnimator _:
            case SuperchargeText _:
                return $"{behaviour.name} scale {behaviour.transform.localScale.x:0.00}";
            case TransformPositionAnimator _:
                return $"{behaviour.name} position {behaviour.transform.position}";
            default:
                return null;
        }
    }

    /// <summary>
    /// Each channel is scaled to 0–255, rounded and printed as two hex digits in RGBA order, so
    /// opaque white is #FFFFFFFF.
    /// </summary>
    private static string Hex(Color color) => "#" + string.Concat(new[] { color.r, color.g, color.b, color.a }.Select(x => Mathf.RoundToInt(x * 255f).ToString("X2")));

    /// <summary>
    /// Removes anything between &lt; and &gt;, such as rich-text tags, so "&lt;b&gt;Hi&lt;/b&gt;"
    /// becomes "Hi"; null gives "".
    /// </summary>
    private static string Clean(string text) => Regex.Replace(text ?? "", "<[^>]*>", "");

    #endregion

    #region Building blocks

    private static GameObject New(string name, Transform parent = null, Vector3? localPosition = null)
    {
        var go = new GameObject(name);

        if (parent != null)
        {
            // worldPositionStays false keeps the given local position relative to the parent.
            go.transform.SetParent(parent, false);
        }

        // Without a parent, the local position is the world position.
        go.transform.localPosition = localPosition ?? Vector3.zero;
        return go;
    }

    private static RectTransform Ui(string name, Transform parent)
    {
        // Adding a RectTransform replaces the object's Transform, so the object is laid out as UI.
        return New(name, parent).AddComponent<RectTransform>();
    }

    private static TextMeshProUGUI Text(string name, Transform parent, string text)
    {
        var t = Ui(name, parent).gameObject.AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }

    private static Button Button(string name, Transform parent, UnityAction onClick)
    {
        var go = Ui(name, parent).gameObject;
        var button = go.AddComponent<Button>();
        // The added Image becomes the button's target graphic, which later code recolours through
        // button.image.
        button.image = go.AddComponent<Image>();

        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }

        return button;
    }

    private static Slider Slider(string name, Transform parent, UnityAction<float> onValueChanged)
    {
        var slider = Ui(name, parent).gameObject.AddComponent<Slider>();
        slider.onValueChanged.AddListener(onValueChanged);
        return slider;
    }

    private static Toggle Toggle(string name, Transform parent, UnityAction onValueChanged)
    {
        var toggle = Ui(name, parent).gameObject.AddComponent<Toggle>();
        // The bool that the toggle passes is dropped.
        toggle.onValueChanged.AddListener(x => onValueChanged());
        return toggle;
    }

    // The full-screen backdrop behind screens; tapping it goes back.
    private static RectTransform Backdrop(string name, Transform canvas)
    {
        var button = Button(name, canvas, _uiController.UIHide);
        button.interactable = false;
        button.image.color = Color.black.WithAlpha(0f);
        return button.GetComponent<RectTransform>();
    }

    // A screen: its component, its UIAnimator and its panel (child 0), hidden above the screen.
    private static T NewScreen<T>(UIController.UIType type, Transform canvas, int display, int hide) where T : MonoBehaviour
    {
        var go = Ui(typeof(T).Name, canvas).gameObject;
        var screen = go.AddComponent<T>();
        var animator = go.AddComponent<UIAnimator>();
        // UIAnimator's animation enums are non-public nested types, so they are found by name;
        // Single throws unless exactly one type matches.
        var enums = typeof(UIAnimator).GetNestedTypes(BindingFlags.NonPublic);
        // Enum.ToObject turns the int into that enum, so NewScreen(..., 2, 1) sets display value 2
        // and hide value 1.
        Set(animator, "_displayAnimation", Enum.ToObject(enums.Single(x => x.Name == "DisplayAnimationType"), display));
        Set(animator, "_hideAnimation", Enum.ToObject(enums.Single(x => x.Name == "HideAnimationType"), hide));
        Set(animator, "_hidePosition", new Vector3(0f, 1500f, 0f));
        // Panel is child 0 at 1600×900, and ScreenText reads it as the screen's panel.
        Ui("Panel", go.transform).sizeDelta = new Vector2(1600f, 900f);
        // A second screen of the same type would replace the first one in the map.
        Screens[type] = go;
        return screen;
    }

    private static void Animate(MonoBehaviour animator, float startDelay, params (string field, object value)[] fields)
    {
        Set(animator, "_animateOnStart", true);
        Set(animator, "_startDelay", startDelay);

        foreach (var (field, value) in fields)
        {
            Set(animator, field, value);
        }
    }

    private static GameObject PickUp(string name, Type type)
    {
        var go = New(name);
        go.AddComponent<SpriteRenderer>().sprite = Sprite(name, 0.5f, 0.5f);
        go.AddComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
        // AddComponent(Type) returns a plain Component, so the fields are set by name through Set.
        var pickUp = go.AddComponent(type);
        Set(pickUp, "_maxXForce", 1f);
        Set(pickUp, "_maxJumpForce", 1.5f);
        Set(pickUp, "_jumpDuration", 0.5f);
        Set(pickUp, "_jumpEase", Ease.OutSine);
        Set(pickUp, "_maxRotationSpeed", 360f);
        return Engine.Prefab(go);
    }

    // A HeroEditor character: its renderers under child 0, its parts, melee weapon in hand.
    private static void AddCharacter(GameObject go, Animator animator, string weapon)
    {
        // All renderers go under Body, which is child 0 of the object.
        var body = New("Body", go.transform).transform;
        SpriteRenderer R(string name) => New(name, body).AddComponent<SpriteRenderer>();
        List<SpriteRenderer> Rs(params string[] names) => names.Select(R).ToList();
        var character = go.AddComponent<Character>();
        character.HeadRenderer = R("Head");
        character.EarsRenderer = R("Ears");
        character.HairRenderer = R("Hair");
        character.EyebrowsRenderer = R("Eyebrows");
        character.EyesRenderers = Rs("Eyes");
        character.MouthRenderer = R("Mouth");
        character.BeardRenderer = R("Beard");
        // The body renderers and body sprites use the same six names in the same order.
        character.BodyRenderers = Rs("Torso", "ArmL", "ArmR", "Pelvis", "LegL", "LegR");
        character.HelmetRenderer = R("Helmet");
        character.GlassesRenderer = R("Glasses");
        character.MaskRenderer = R("Mask");
        character.ArmorRenderers = Rs("ArmorTorso", "ArmorPelvis");
        character.CapeRenderer = R("Cape");
        character.BackRenderer = R("Back");
        character.PrimaryMeleeWeaponRenderer = R("PrimaryMeleeWeapon");
        character.SecondaryMeleeWeaponRenderer = R("SecondaryMeleeWeapon");
        character.PrimaryMeleeWeaponTrailRenderer = R("PrimaryMeleeWeaponTrail");
        character.SecondaryMeleeWeaponTrailRenderer = R("SecondaryMeleeWeaponTrail");
        character.ShieldRenderer = R("Shield");
        // Two bow renderers for the Limb and Riser parts of the collection's bow entry.
        character.BowRenderers = Rs("Limb", "Riser");
        character.FirearmsRenderers = Rs("Firearm");
        character.HairMask = New("HairMask", body).AddComponent<SpriteMask>();
        character.Head = Sprite("Head");
        character.Ears = Sprite("Ears");
        character.Hair = Sprite("Hair");
        character.Eyebrows = Sprite("Eyebrows");
        character.Eyes = Sprite("Eyes");
        character.Mouth = Sprite("Mouth");
        character.Body = new[] { "Torso", "ArmL", "ArmR", "Pelvis", "LegL", "LegR" }.Select(x => Sprite(x)).ToList();
        character.PrimaryMeleeWeapon = Sprite(weapon);
        character.WeaponType = WeaponType.Melee1H;
        character.Animator = animator;
        // Called after every sprite, the weapon type and the animator are set.
        character.Initialize();
    }

    private static EnemyAsset Enemies(params float[] damageAndDefense)
    {
        var asset = ScriptableObject.CreateInstance<EnemyAsset>();

        for (var i = 0; i < 3; i++)
        {
            // Pairs are read as (damage, defense) at 2i and 2i+1 for advantage type i, so six
            // values are needed. For easy, neutral is i = 1 and gets Damage 5 and Defense 0.25.
            asset.EnemyDictionary[(Enemy.AdvantageType)i] = new EnemyData { Damage = damageAndDefense[2 * i], Defense = damageAndDefense[2 * i + 1] };
        }

        return asset;
    }

    private static CrossPromotionGameData Game(string name)
    {
        // A name "A B" gives id "ab" for both store addresses and sprite name "AB".
        var id = name.ToLower().Replace(" ", "");
        return new CrossPromotionGameData
        {
            Name = name,
            Sprite = Sprite(name.Replace(" ", "")),
            AndroidURL = "https://store.example/details?id=com.samplestudio." + id,
            IOSURL = "https://apps.example/app/" + id
        };
    }

    // A blank placeholder sprite of that size in world units.
    private static Sprite Sprite(string name, float width = 1f, float height = 1f)
    {
        if (!SpriteCache.TryGetValue(name, out var sprite))
        {
            // The texture uses 16 pixels per world unit, so 10×10 units gives 160×160 pixels.
            // Sizes are truncated, so 0.25 gives 4.
            var texture = new Texture2D((int)(width * 16), (int)(height * 16)) { name = name };
            sprite = UnityEngine.Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 16f);
            SpriteCache[name] = sprite;
        }

        return sprite;
    }

    /// <summary>
    /// A one-second mono clip of 44100 samples at 44100 Hz, not streamed.
    /// </summary>
    private static AudioClip Clip(string name) => AudioClip.Create(name, 44100, 1, 44100, false);

    private static void Set(object target, string field, object value) => Runner.Set(target, field, value);

    #endregion
}
