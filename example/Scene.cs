/*
 * Builds the whole game world from code. Build clears the root list, creates each root, adds and
 * wires its components and children, and finally activates every root except five kept as
 * templates. Helpers such as MakePin, MakeItem and MakeUpgrade build repeated shapes and return
 * the new component so Build can set its fields. Roots are activated in the order they were made,
 * so their components wake in that order, after all wiring is done.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BansheeGz.BGSpline.Curve;
using BansheeGz.BGSpline.Components;

// The game's one scene, built in code as Unity loads a scene: objects inactive, fields wired, then activated.
public static class Scene
{
    /// <summary>
    /// Every root made by Root since the last Build, in creation order; the final loop of Build
    /// walks it to activate them.
    /// </summary>
    static readonly List<GameObject> roots = new List<GameObject>();

    static GameObject Root(string name)
    {
        GameObject g = new GameObject(name);
        // Deactivated before any component is added, so in Unity no Awake runs until Build
        // activates the root, by which time every field is already set.
        g.SetActive(false);
        roots.Add(g);
        return g;
    }

    static GameObject Child(Component parent, string name, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y, z);
        // A child made inactive here stays off when its root is activated later, as the templates
        // and bonus letters below do.
        g.SetActive(active);
        return g;
    }

    static T Add<T>(Component parent, string name, bool active = true) where T : Component, new()
    {
        // Wraps one new component in its own child object called name.
        return Child(parent, name, active: active).AddComponent<T>();
    }

    /// <summary>
    /// A texture carrying only a name, which Format prints as its identity.
    /// </summary>
    static Texture Blank(string name) { return new Texture { name = name }; }

    static Pin MakePin(Component parent, string name, float x, float z, bool active = true)
    {
        // Each pin gets a Rigidbody on its own object plus two child renderers, body and stripe,
        // named after the pin.
        Pin pin = Child(parent, name, x, 0, z, active).AddComponent<Pin>();
        pin.gameObject.AddComponent<Rigidbody>();
        pin.PinBodyRenderer = Add<MeshRenderer>(pin, name + "Body");
        pin.PinBorderRenderer = Add<MeshRenderer>(pin, name + "Stripe");
        return pin;
    }

    static ObstacleBlockGroup MakeObstacles(Component parent, string name, float z)
    {
        ObstacleBlockGroup group = Child(parent, name, 0, 0, z).AddComponent<ObstacleBlockGroup>();
        for (int i = 0; i < 2; i++)
        {
            // Two blocks per group at local x -1 and 1 (i * 2 - 1), numbered 1 and 2 in their
            // names.
            ObstacleBlock block = Child(group, name + "Block" + (i + 1), i * 2 - 1).AddComponent<ObstacleBlock>();
            block.BlockModelGO = Add<MeshRenderer>(block, name + "BlockModel" + (i + 1)).gameObject;
            block.ExplosionParticles = Add<ParticleSystem>(block, name + "BlockParticles" + (i + 1));
        }
        return group;
    }

    static T MakeUpgrade<T>(string name, string upgradeName, int baseCost) where T : Upgrade, new()
    {
        // Upgrades made here are roots, so they wake along with the other roots; the three Text
        // children show the name, cost and level.
        T upgrade = Root(name).AddComponent<T>();
        upgrade.UpgradeName = upgradeName;
        upgrade.BaseCost = baseCost;
        upgrade.UpgradeNameDisplayer = Add<Text>(upgrade, name + "Name");
        upgrade.UpradeCostDisplayer = Add<Text>(upgrade, name + "Cost");
        upgrade.CurrentLevelDisplayer = Add<Text>(upgrade, name + "Level");
        return upgrade;
    }

    static T MakeItem<T>(CustomizationGroup group, string name, int priceOrLevel, bool byLevel = false) where T : CustomItem, new()
    {
        T item = Child(group, name).AddComponent<T>();
        item.gameObject.AddComponent<Image>();
        item.EquippedGO = Child(item, name + "Equipped");
        item.PriceDisplayer = Add<Text>(item, name + "Price");
        item.PriceOrLevel = priceOrLevel;
        item.UnlockByLevel = byLevel;
        // The item points to its group and the group lists the item, so
        // CustomizationManager.updateShopItems reaches it through the group.
        item.ParentGroup = group;
        group.AvailableItems.Add(item);
        return item;
    }

    static CustomizationGroup MakeGroup(CustomizationManager shop, string id)
    {
        CustomizationGroup group = Add<CustomizationGroup>(shop, id);
        group.UniqueGroupID = id;
        // Registering the group here is what lets CustomizationManager.Start initialize it and
        // equip its last item.
        shop.CustomizationGroups.Add(group);
        return group;
    }

    public static void Build()
    {
        Engine.Reset();
        // Clearing roots keeps objects from an earlier Build out of the final activation loop.
        roots.Clear();

        GameManager gameManager = Root("GameManager").AddComponent<GameManager>();

        Player player = Root("Player").AddComponent<Player>();
        // The Rigidbody sits on the Player's own object, where Player.Freeze finds it through
        // GetComponentInChildren.
        player.gameObject.AddComponent<Rigidbody>();
        PhysicsBallControl control = player.gameObject.AddComponent<PhysicsBallControl>();
        control.PlayerModel = Child(player, "PlayerModel").transform;
        control.Pivot = Child(player, "Pivot").transform;
        control.DriftArrow = Child(player, "DriftArrow").transform;
        // ballRenderer lives on the PlayerModel child, not on the Player object.
        player.ballRenderer = control.PlayerModel.gameObject.AddComponent<MeshRenderer>();
        Material ballMaterial = new Material { name = "BallMaterial" };
        player.ballRenderer.material = ballMaterial;

        LevelManager levelManager = Root("LevelManager").AddComponent<LevelManager>();
        levelManager.CurrentLevel = 1;

        Root("UpgradeManager").AddComponent<UpgradeManager>();

        SoundManager sound = Root("SoundManager").AddComponent<SoundManager>();
        sound.gameObject.AddComponent<AudioSource>();
        sound.BonusLetterCollect = new AudioClip { name = "BonusLetterCollect" };
        sound.CollectOfflineCash = new AudioClip { name = "CollectOfflineCash" };
        sound.BuyUpgrade = new AudioClip { name = "BuyUpgrade" };
        sound.FailedUpgrade = new AudioClip { name = "FailedUpgrade" };
        sound.ClickSound = new AudioClip { name = "ClickSound" };

        UIController ui = Root("UIController").AddComponent<UIController>();
        // Seven panels with indexes 0 to 6 for UIController.ShowPanel; only Panel0 starts active.
        for (int i = 0; i < 7; i++) ui.UIPanels.Add(Add<CanvasGroup>(ui, "Panel" + i, i == 0));

        Root("VibrationManager").AddComponent<VibrationManager>();

        SpawnManager spawn = Root("SpawnManager").AddComponent<SpawnManager>();
        // The pin template is a child left inactive, so it stays off when SpawnManager is
        // activated. The group template is also inactive and holds three pins at x -1, 0 and 1,
        // with z 0, 1 and 0 from i % 2.
        spawn.PinModelGO = MakePin(spawn, "PinTemplate", 0, 0, false);
        spawn.PinGroupGO = Add<PinGroup>(spawn, "PinGroupTemplate", false);
        for (int i = 0; i < 3; i++) MakePin(spawn.PinGroupGO, "GroupPin" + i, i - 1, i % 2);

        // The trails sit under the Player object so they move with it; the smoke trail starts
        // active, while the star and capture trails start inactive.
        Transform trails = Child(player, "Trails").transform;
        CustomizationManager shop = Root("CustomizationManager").AddComponent<CustomizationManager>();
        CustomizationGroup balls = MakeGroup(shop, "BallLook");
        MakeItem<CI_BallColorOrTexture>(balls, "WhiteBall", 0).BallColor = Color.white;
        MakeItem<CI_BallColorOrTexture>(balls, "RedBall", 200).BallColor = Color.red;
        // CheckerBall passes byLevel true, so its 3 is stored with UnlockByLevel set, unlike the
        // other two balls.
        MakeItem<CI_BallColorOrTexture>(balls, "CheckerBall", 3, true).BallTexture = Blank("Checker");
        CustomizationGroup explosions = MakeGroup(shop, "PinExplosion");
        // The same order, Confetti then Sparks, is used for FeedbackManager.PinExplosionParticles
        // below.
        MakeItem<CI_PinExplosionParticles>(explosions, "Confetti", 0).ExplosionIndex = 0;
        MakeItem<CI_PinExplosionParticles>(explosions, "Sparks", 300).ExplosionIndex = 1;
        CustomizationGroup trailGroup = MakeGroup(shop, "Trail");
        MakeItem<CI_SwitchGameObject>(trailGroup, "SmokeTrailItem", 0).TargetGameObject = Child(trails, "SmokeTrail");
        MakeItem<CI_SwitchGameObject>(trailGroup, "StarTrailItem", 150).TargetGameObject = Child(trails, "StarTrail", active: false);

        BGCurve curveTemplate = Root("CurveTemplate").AddComponent<BGCurve>();
        // Three points along z at 0, 50 and 100. The middle one sits 10 to the side on x and has
        // symmetrical handles 15 back and 15 forward along z, which bends the curve.
        curveTemplate.AddPoint(new BGCurvePoint(curveTemplate, Vector3.zero, BGCurvePoint.ControlTypeEnum.Absent, Vector3.zero, Vector3.zero, false));
        curveTemplate.AddPoint(new BGCurvePoint(curveTemplate, new Vector3(10, 0, 50), BGCurvePoint.ControlTypeEnum.BezierSymmetrical, new Vector3(0, 0, -15), new Vector3(0, 0, 15), false));
        curveTemplate.AddPoint(new BGCurvePoint(curveTemplate, new Vector3(0, 0, 100), BGCurvePoint.ControlTypeEnum.Absent, Vector3.zero, Vector3.zero, false));
        curveTemplate.gameObject.AddComponent<LineRenderer>();
        curveTemplate.gameObject.AddComponent<BGCcVisualizationLineRenderer>().FireChangedParams();
        // Ground is an active child, but it stays off with its template root, which Build never
        // activates.
        GameObject ground = Child(curveTemplate, "Ground");
        ground.AddComponent<LineRenderer>();
        ground.AddComponent<BottomCurveLineRenderer>();

        CurveManager curves = Root("CurveManager").AddComponent<CurveManager>();
        // The inactive template is both the only available curve and the one assigned to
        // Generated.
        curves.AvailableCurves.Add(curveTemplate);
        curves.Generated = curveTemplate;
        curves.MaxAmplitude = new Vector3(5, 0, 30);

        GameObject cam = Root("Camera");
        cam.transform.localPosition = new Vector3(0, 5, -10);
        CameraFeedback shake = cam.AddComponent<CameraFeedback>();
        shake.SoftAmplitude = new Vector3(0, .2f, 0);
        shake.HardAmplitude = new Vector3(.5f, .5f, 0);
        shake.RambleAmplitude = new Vector3(.2f, 0, 0);
        cam.AddComponent<CameraRoller>().Target = player.transform;

        FeedbackManager feedback = Root("FeedbackManager").AddComponent<FeedbackManager>();
        feedback.cam = cam;
        feedback.smokeParticles = Add<ParticleSystem>(feedback, "SmokeParticles");
        feedback.explosionParticles = Add<ParticleSystem>(feedback, "ExplosionParticles");
        feedback.bombFlash = Add<Image>(feedback, "BombFlash");
        feedback.timeBonusText = Add<Text>(feedback, "TimeBonusText");
        feedback.scoreFeedbackTexts.Add(Add<TextMeshPro>(feedback, "ScoreText0"));
        feedback.scoreFeedbackTexts.Add(Add<TextMeshPro>(feedback, "ScoreText1"));
        feedback.TMPFeedback = Add<TextMeshPro>(feedback, "TMPFeedback");
        feedback.StrikeFeedbackGO = Child(feedback, "StrikeFeedback");
        feedback.StrikeFeedbackText = Add<Text>(feedback.StrikeFeedbackGO.transform, "StrikeText");
        feedback.MayhemFeedbackGO = Child(feedback, "MayhemFeedback");
        feedback.TextFeedback = Add<Text>(feedback.MayhemFeedbackGO.transform, "MayhemText");
        feedback.FireTextFeedbackGO = Child(feedback, "FireTextFeedback");
        feedback.FireTextFeedback = Add<Text>(feedback.FireTextFeedbackGO.transform, "FireText");
        feedback.MissedPinFeedbackGO = Child(feedback, "MissedPinFeedback");
        // Each of the four feedback objects gets a FollowGameObject aimed at the player; none
        // moves until its StartFollow records the offset.
        feedback.StrikeFollowPlayer = Follow(feedback.StrikeFeedbackGO, player);
        feedback.MayhemFollowPlayer = Follow(feedback.MayhemFeedbackGO, player);
        feedback.FireTextFollowPlayer = Follow(feedback.FireTextFeedbackGO, player);
        feedback.MissedPinFollowPlayer = Follow(feedback.MissedPinFeedbackGO, player);
        feedback.leftFogFireworks = Add<ParticleSystem>(feedback, "LeftFogFireworks");
        feedback.rightFogFireworks = Add<ParticleSystem>(feedback, "RightFogFireworks");
        feedback.leftMultiplierFireworks = Add<ParticleSystem>(feedback, "LeftMultiplierFireworks");
        feedback.rightMultiplierFireworks = Add<ParticleSystem>(feedback, "RightMultiplierFireworks");
        feedback.ComboFeedback3D = Add<Text>(feedback, "ComboFeedback3D");
        feedback.ComboFeedbackColor = new Gradient();
        feedback.ComboSlider = Add<Slider>(feedback, "ComboSlider");
        feedback.SliderFireParticles = Add<ParticleSystem>(feedback, "SliderFireParticles");
        // The outline goes on the slider's own object rather than on a new child.
        feedback.SliderFireOutline = feedback.ComboSlider.gameObject.AddComponent<Outline>();
        feedback.PinExplosionParticles.Add(Add<ParticleSystem>(feedback, "ConfettiExplosion"));
        feedback.PinExplosionParticles.Add(Add<ParticleSystem>(feedback, "SparksExplosion"));
        feedback.ObstacleDestroyedFX = Add<ParticleSystem>(feedback, "ObstacleDebris");

        BonusManager bonus = Root("BonusManager").AddComponent<BonusManager>();
        bonus.ActiveBonusGO = Child(bonus, "ActiveBonus");
        bonus.InactiveBonusGO = Child(bonus, "InactiveBonus");
        // One inactive letter object per character of BONUS, five in all, under the active-bonus
        // object.
        foreach (char c in "BONUS") bonus.BONUS_LettersGO.Add(Child(bonus.ActiveBonusGO.transform, "Letter" + c, active: false));
        bonus.BonusDisplayer = Add<Text>(bonus.ActiveBonusGO.transform, "BonusDisplayer");
        bonus.CooldownDisplayer = Add<Text>(bonus.InactiveBonusGO.transform, "CooldownDisplayer");
        // CashBonusUpgrade is a plain Upgrade child, not made by MakeUpgrade, so it has no Text
        // displayers.
        bonus.CashBonusUpgrade = Add<Upgrade>(bonus, "CashBonusUpgrade");
        bonus.CashBonusUpgrade.UpgradeName = "CashBonus";
        bonus.CashBonusUpgrade.BaseCost = 50;
        // 3600 seconds is one hour.
        bonus.CooldownSeconds = 3600;

        MonetizationManager ads = Root("MonetizationManager").AddComponent<MonetizationManager>();
        ads.ActivateAds = true;
        ads.AdMobAppIdAndroid = "admob-app";
        ads.AdMobInterstitialIdAndroid = "admob-interstitial";
        ads.AdMobRewardedIdAndroid = "admob-rewarded";
        ads.AdShowingFrequency = 30;
        ads.TenjinApiKey = "tenjin-key";
        // RewardedButton's Awake adds it to the static MonetizationManager.rewardedButtons list
        // when this root is activated.
        Root("RewardedButton").AddComponent<RewardedButton>();

        BallColorUpgrade ballColor = MakeUpgrade<BallColorUpgrade>("BallColorUpgrade", "BallColor", 100);
        ballColor.upgradeBallIcon = Add<Image>(ballColor, "NextBallIcon");
        ballColor.newBallComingSoonText = Add<Text>(ballColor, "NewBallComingSoon", false);
        // Shares the ball's Material object, so a change made through ballMaterial reaches the
        // same object the ball renderer was given.
        ballColor.ballMaterial = ballMaterial;
        ballColor.ballColors.AddRange(new[] { Color.white, Color.red, Color.green, Color.blue });
        MakeUpgrade<FireSpeedUpgrade>("FireSpeedUpgrade", "FireSpeed", 150);
        // Needed by GameManager.FireDuration, which reads FireTimeUpgrade.CurrentPercentage
        // whenever it is asked.
        gameManager.FireTimeUpgrade = MakeUpgrade<FireTimeUpgrade>("FireTimeUpgrade", "FireTime", 150);

        Pattern pattern = Root("Pattern").AddComponent<Pattern>();
        pattern.trigger = Child(pattern, "Trigger", 0, 0, 40);
        pattern.PinCurve = Add<BGCurve>(pattern, "PinCurve");
        // The curve's end point is bound to this child through PointTransform, and its local
        // position (0, 0, 30) is copied into the point when the point is made.
        Transform pinCurveEnd = Child(pattern.PinCurve, "PinCurveEnd", 0, 0, 30).transform;
        // PinCurve runs from z 5 to z 30 in the pattern's space, with handles 10 back and 10
        // forward at the end.
        pattern.PinCurve.AddPoint(new BGCurvePoint(pattern.PinCurve, new Vector3(0, 0, 5), BGCurvePoint.ControlTypeEnum.Absent, Vector3.zero, Vector3.zero, false));
        BGCurvePoint end = new BGCurvePoint(pattern.PinCurve, pinCurveEnd.localPosition, BGCurvePoint.ControlTypeEnum.BezierSymmetrical, new Vector3(0, 0, -10), new Vector3(0, 0, 10), false);
        end.PointTransform = pinCurveEnd;
        pattern.PinCurve.AddPoint(end);
        // One pin at x 1, z 10, a bonus letter 1 up at z 20 and an obstacle pair at z 30, all
        // before the trigger at z 40.
        MakePin(pattern, "Pin", 1, 10);
        BonusPickable letter = Child(pattern, "BonusLetter", 0, 1, 20).AddComponent<BonusPickable>();
        letter.CollectParticles1 = Add<ParticleSystem>(letter, "CollectParticles1");
        MakeObstacles(pattern, "Obstacles", 30);

        AutoPattern auto = Root("AutoPattern").AddComponent<AutoPattern>();
        // PatternTemplate, PinRow and BlockRow stay inactive because they are listed in templates
        // below; AutoPattern draws on them as sources.
        auto.PatternTemplate = Root("PatternTemplate").AddComponent<Pattern>();
        auto.PatternTemplate.trigger = Child(auto.PatternTemplate, "TemplateTrigger");
        GameObject pinRow = Root("PinRow");
        // The row pins sit at x -2, 0 and 2, from i * 2 - 2.
        for (int i = 0; i < 3; i++) MakePin(pinRow.transform, "RowPin" + i, i * 2 - 2, 0);
        GameObject blockRow = Root("BlockRow");
        MakeObstacles(blockRow.transform, "RowObstacles", 0);
        auto.AvailablePatterns = new List<GameObject> { pinRow, blockRow };

        MoveObject mover = Root("MovingObstacle").AddComponent<MoveObject>();
        mover.activateOnStart = true;
        mover.moveX = true;
        mover.xTargetPosition = 2;
        mover.xSpeed = 1;
        mover.PauseBetweenLoops = .5f;

        DistanceMark mark = Root("DistanceMark").AddComponent<DistanceMark>();
        mark.transform.localPosition = new Vector3(0, 0, 300);
        mark.multiplierMarkText = Add<TextMesh>(mark, "MultiplierMarkText");
        mark.distanceMarkText = Add<TextMesh>(mark, "DistanceMarkText");
        mark.multiplierMarkText.gameObject.AddComponent<MeshRenderer>();
        mark.distanceMarkText.gameObject.AddComponent<MeshRenderer>();
        mark.lineRenderer = Add<SpriteRenderer>(mark, "MarkLine");
        mark.multiplierMarkColor = new Color(1, .8f, 0);
        mark.multiplierTrigger = Child(mark, "MultiplierTrigger", active: false);
        mark.fogTrigger = Child(mark, "FogTrigger");

        ColorTintFade fade = Root("ColorTintFade").AddComponent<ColorTintFade>();
        fade.FadeColors = new Gradient();
        // Two keys give red at time 0 fading to blue at time 1, fully opaque throughout.
        fade.FadeColors.SetKeys(new[] { new GradientColorKey(Color.red, 0), new GradientColorKey(Color.blue, 1) }, new[] { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) });
        fade.ImageColor = fade.gameObject.AddComponent<Image>();
        fade.MaterialColor = new Material { name = "FadeMaterial" };
        fade.RendererColor = Add<SpriteRenderer>(fade, "FadeSprite");
        fade.TextColor = Add<TextMesh>(fade, "FadeTextMesh");
        fade.UIText = Add<Text>(fade, "FadeText");

        CaptureManager capture = Root("CaptureManager").AddComponent<CaptureManager>();
        // CaptureManager is one of the templates, so its root and these settings stay inactive
        // after Build.
        capture.captureTheme = new LevelTheme { PinColor = Blank("CapturePinBody"), PinStripeColor = Blank("CapturePinStripe") };
        capture.captureBallColor = new Color(1, 0, 1);
        capture.captureTrail = Child(trails, "CaptureTrail", active: false);
        capture.pinExplosionParticles = Add<ParticleSystem>(capture, "CapturePinExplosion");
        capture.disableUi = true;

        // These five roots stay inactive; every other root is activated in creation order, which
        // is the order in which their components wake.
        List<GameObject> templates = new List<GameObject> { curveTemplate.gameObject, auto.PatternTemplate.gameObject, pinRow, blockRow, capture.gameObject };
        foreach (GameObject root in roots)
        {
            if (!templates.Contains(root)) root.SetActive(true);
        }
    }

    static FollowGameObject Follow(GameObject follower, Player player)
    {
        FollowGameObject follow = follower.AddComponent<FollowGameObject>();
        follow.Target = player.transform;
        return follow;
    }
}
