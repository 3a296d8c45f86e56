/*
 * Exercises each gameplay system once in the example scene that SceneTest sets up, and checks what
 * it leaves behind: transforms, texts, colours, cash, PlayerPrefs, sounds and log lines. Objects
 * are looked up by name with Get and singletons through Instance, while time moves with Run and
 * Engine.Step(Frame). Several assertions use exact amounts, such as cash equal to 100 after one
 * reward, so they count on cash and saved levels starting at zero in each test.
 */
using System.IO;
using System.Linq;
using BansheeGz.BGSpline.Curve;
using GoogleMobileAds.Api;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One short test a job (../shared/DESIGN.md), through the scene as example/ builds it.
public class JobTests : SceneTest
{
    [Fact]
    public void Track_MapsDistanceOnTheCurvesAddingThemAsNeeded()
    {
        CurveManager track = CurveManager.Instance;
        // The track starts with one generated curve, and first is read before any other curve
        // exists.
        Assert.Single(track.GeneratedCurves);
        float first = track.CurrentCurveDistance;

        // Asking for a point 10 units past the end of the only curve makes the manager add a
        // second curve, as the next asserts check.
        Vector3 p = track.CalcPositionByDistance(first + 10);

        Assert.True(track.GeneratedCurves.Count >= 2);
        // The second curve's transform sits on the first curve's third point, so the two curves
        // join there.
        Assert.Equal(track.GeneratedCurves[0].Points[2].PositionWorld, track.GeneratedCurves[1].transform.position);
        // The track position 10 units past the first curve's end equals distance 10 along the
        // second curve's own math, in world space.
        Assert.Equal(track.GeneratedMath[1].CalcPositionByDistance(10, false), p);
        // The stub math returns a normalised segment direction as the tangent, so its length is 1
        // to three decimals.
        Assert.Equal(1, track.CalcTangentByDistance(first + 10).magnitude, 3);
        LineRenderer line = track.GeneratedCurves[1].GetComponent<LineRenderer>();
        Assert.True(line.positionCount > 2);
        // The line renderer holds points in the curve's local space, so the curve's first point
        // lies 10 units behind its transform on local z.
        Assert.Equal(new Vector3(0, 0, -10), line.GetPosition(0));
    }

    [Fact]
    public void GroundLine_CopiesTheCurveLine()
    {
        LineRenderer curve = CurveManager.Instance.GeneratedCurves[0].GetComponent<LineRenderer>();
        LineRenderer ground = Get<LineRenderer>("Ground");

        Engine.Step(Frame);

        Assert.Equal(curve.positionCount, ground.positionCount);
        Assert.Equal(curve.GetPosition(0), ground.GetPosition(0));
        // Index 30 is the end of the first segment, since the stub samples 30 parts per segment.
        Assert.Equal(curve.GetPosition(30), ground.GetPosition(30));
    }

    [Fact]
    public void Pattern_IsBentOntoTheGeneratedTrack()
    {
        Pattern pattern = Get<Pattern>("Pattern");
        CurveManager track = CurveManager.Instance;

        pattern.ApplyPatternToGeneratedCurve();

        // The trigger is placed at distance 40 along the track and faces along the tangent there.
        Assert.Equal(track.CalcPositionByDistance(40), pattern.trigger.transform.position);
        Assert.Equal(track.CalcTangentByDistance(40), pattern.trigger.transform.forward);
        Transform pin = Get<Transform>("Pin");
        // The pin lands at distance 10, shifted one unit along its own right axis, while the
        // letter and the obstacles sit on the track at 20 and 30.
        Assert.Equal(track.CalcPositionByDistance(10) + pin.right, pin.position);
        Assert.Equal(track.CalcPositionByDistance(20), Get<Transform>("BonusLetter").position);
        Assert.Equal(track.CalcPositionByDistance(30), Get<Transform>("Obstacles").position);
        Assert.True(pattern.GetComponentsInChildren<Pin>().Length > 1);
    }

    [Fact]
    public void AutoPattern_SpawnsPatternsEvenlyWithTheTriggerAtTheEnd()
    {
        AutoPattern auto = Get<AutoPattern>("AutoPattern");

        auto.SpawnAutoPattern();

        // Five pattern rows are spawned, and the spawned copy's trigger moves to local z 200 while
        // the template's trigger stays at the origin.
        Assert.Equal(5, AutoPatternRows(out Pattern spawned).Length);
        Assert.Equal(new Vector3(0, 0, 200), spawned.trigger.transform.localPosition);
        Assert.Equal(Vector3.zero, auto.PatternTemplate.trigger.transform.localPosition);
    }

    [Fact]
    public void Obstacles_ExplodeAndSwing()
    {
        ObstacleBlockGroup group = Get<ObstacleBlockGroup>("Obstacles");
        group.ExplodeGroup();

        // Exploding hides both block models and plays the first block's particles and the shared
        // debris effect, whose shape is set to the second model's mesh renderer.
        Assert.False(Get<Transform>("ObstaclesBlockModel1").gameObject.activeSelf);
        Assert.False(Get<Transform>("ObstaclesBlockModel2").gameObject.activeSelf);
        Assert.True(Get<ParticleSystem>("ObstaclesBlockParticles1").isPlaying);
        ParticleSystem debris = FeedbackManager.Instance.ObstacleDestroyedFX;
        Assert.True(debris.isPlaying);
        Assert.Equal(Get<MeshRenderer>("ObstaclesBlockModel2"), debris.shape.meshRenderer);

        Transform mover = Get<Transform>("MovingObstacle");
        // The moving obstacle stays at the origin until the player is in its launching phase.
        // After that it reaches x 4 by 1.6 seconds and is back at the origin 1.5 seconds later.
        Run(1);
        Assert.Equal(Vector3.zero, mover.position);
        Player.Instance.launchingPhase = true;
        Run(1.6f);
        Assert.Equal(new Vector3(4, 0, 0), mover.position);
        Run(1.5f);
        Assert.Equal(Vector3.zero, mover.position);
    }

    [Fact]
    public void BonusLetters_FifthPaysFreezesAndStartsTheCooldown()
    {
        BonusPickable letter = Get<BonusPickable>("BonusLetter");
        // Four letters only raise the count saved under BM_CurrentBonus and show the letter U.
        for (int i = 0; i < 4; i++) letter.CollectBonus();
        Assert.True(Get<Transform>("LetterU").gameObject.activeSelf);
        Assert.Equal(4, PlayerPrefs.GetInt("BM_CurrentBonus"));

        letter.CollectBonus();
        Run(.6f);

        // The fifth letter pays out, makes the ball kinematic, resets the bonus state to 0, starts
        // a cooldown and saves it to bm.sec under DataPath.
        Assert.Equal(2 * 50, UpgradeManager.Instance.CurrentCash);
        Assert.True(Player.Instance.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, BonusManager.Instance.CurrentBonusState);
        // The regex accepts 01:00:00 or up to ten seconds less, in case the countdown has ticked.
        Assert.Matches("^(01:00:00|00:59:5[0-9])$", Get<Text>("CooldownDisplayer").text);
        Assert.True(File.Exists(Path.Combine(DataPath, "bm.sec")));
        // A second later the ball is no longer kinematic.
        Run(1);
        Assert.False(Player.Instance.GetComponent<Rigidbody>().isKinematic);
        // A zero cooldown lets the active bonus object appear at full scale within half a second.
        BonusManager.Instance.CooldownSeconds = 0;
        Run(.5f);
        Assert.True(BonusManager.Instance.ActiveBonusGO.activeSelf);
        Assert.Equal(Vector3.one, BonusManager.Instance.ActiveBonusGO.transform.localScale);
    }

    [Fact]
    public void Upgrades_PayAndLevelUp()
    {
        BallColorUpgrade ball = Get<BallColorUpgrade>("BallColorUpgrade");
        UpgradeManager.Instance.AddCash(1000);

        ball.TryUpgrade();
        Get<Upgrade>("FireSpeedUpgrade").TryUpgrade();
        Get<Upgrade>("FireTimeUpgrade").TryUpgrade();

        Assert.Equal(1, ball.CurrentLevel);
        // The ball upgrade's first level costs 100 and each fire upgrade's costs 150; 1000 covers
        // all three, so each TryUpgrade buys one level.
        Assert.Equal(1000 - 100 - 150 - 150, UpgradeManager.Instance.CurrentCash);
        // At level 1 the cost text shows BaseCost * 2 with the " $" suffix, here 200 $.
        Assert.Equal("200 $", Get<Text>("BallColorUpgradeCost").text);
        Assert.Equal(Color.red, Player.Instance.ballRenderer.material.color);
        Assert.Equal("31<size=50>mph</size>", Get<Text>("FireSpeedUpgradeLevel").text);
        Assert.Equal("5.5<size=50>sec</size>", Get<Text>("FireTimeUpgradeLevel").text);
        Assert.Equal(5.5f, GameManager.Instance.FireDuration);
        // The last sound played is the BuyUpgrade clip from ValidateUpgrade.
        Assert.Equal("BuyUpgrade", SoundManager.Instance.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void Shop_BuysAndEquipsItems()
    {
        Assert.True(Get<Transform>("WhiteBallEquipped").gameObject.activeSelf);
        Assert.Equal("$200", Get<Text>("RedBallPrice").text);
        UpgradeManager.Instance.AddCash(1000);

        Get<CustomItem>("RedBall").Action();
        Get<CustomItem>("StarTrailItem").Action();
        Get<CustomItem>("Sparks").Action();

        // The three items cost 200, 150 and 300, taken off the 1000 added.
        Assert.Equal(1000 - 200 - 150 - 300, UpgradeManager.Instance.CurrentCash);
        Assert.Equal(Color.red, Player.Instance.ballRenderer.material.color);
        Assert.True(Get<Transform>("RedBallEquipped").gameObject.activeSelf);
        Assert.Equal(Color.white, Get<Image>("RedBall").color);
        Assert.False(Get<Transform>("WhiteBallEquipped").gameObject.activeSelf);
        // After the purchases, the equipped red ball's price text is blue, the white ball's is
        // green and the red ball image is white.
        Assert.Equal(Color.blue, Get<Text>("RedBallPrice").color);
        Assert.Equal(Color.green, Get<Text>("WhiteBallPrice").color);
        Assert.True(Get<Transform>("StarTrail").gameObject.activeSelf);
        Assert.False(Get<Transform>("SmokeTrail").gameObject.activeSelf);
        Assert.Equal(1, CI_PinExplosionParticles.PinExplosionIndex);
    }

    [Fact]
    public void Feedback_TextsParticlesAndFireSlider()
    {
        FeedbackManager feedback = FeedbackManager.Instance;

        feedback.ShowStrikeFeedback(new Vector3(1, 0, 10), 50);
        feedback.PlayFeedbackText(Vector3.zero, 12, 1, 0, 0, .2f, "+10", Color.green);
        feedback.PlayPinExplosionParticles(new Vector3(0, 0, 5));
        feedback.SetFire(true);
        Player.Instance.transform.position = new Vector3(0, 0, 10);
        // A strike worth 50 at (1, 0, 10), a floating +10 text, pin particles at z 5 and fire mode
        // are all started, then 0.3 seconds pass with the player at z 10.
        Run(.3f);

        Assert.Equal("STRIKE!\n<size=250>50$</size>", feedback.StrikeFeedbackText.text);
        Assert.Equal(Vector3.one, feedback.StrikeFeedbackGO.transform.localScale);
        Assert.Equal("+10", feedback.scoreFeedbackTexts[0].text);
        Assert.Equal(120, feedback.PinExplosionParticles[0].particleCount);
        Assert.Equal(new Vector3(0, 0, 5), feedback.PinExplosionParticles[0].transform.position);
        Assert.Equal(Color.white, feedback.SliderFireOutline.effectColor);
        // 0.3 seconds after fire mode starts, the combo slider sits just under full, between 0.9
        // and 0.99.
        Assert.InRange(feedback.ComboSlider.value, .9f, .99f);
        Assert.Equal(new Vector3(0, 0, 10), feedback.StrikeFeedbackGO.transform.position);
        Run(1);
        // A second later the strike text has shrunk to zero. When the player then moves to z 20,
        // it stays at z 10 after a frame.
        Assert.Equal(Vector3.zero, feedback.StrikeFeedbackGO.transform.localScale);
        Player.Instance.transform.position = new Vector3(0, 0, 20);
        Engine.Step(Frame);
        Assert.Equal(new Vector3(0, 0, 10), feedback.StrikeFeedbackGO.transform.position);
    }

    [Fact]
    public void Camera_ShakesAndReturnsAndRollsWithThePlayer()
    {
        Transform cam = Get<Transform>("Camera");
        CameraFeedback.Instance.ScreenshakeHard();
        // A hard shake offsets the camera by 0.5 on x and y from its rest at (0, 5, -10) after
        // 0.05 seconds, and returns it there within half a second.
        Run(.05f);
        Assert.Equal(new Vector3(.5f, 5.5f, -10), cam.localPosition);
        Run(.5f);
        Assert.Equal(new Vector3(0, 5, -10), cam.localPosition);

        Player.Instance.transform.position = new Vector3(5, 0, 0);
        Engine.Step(Frame);
        // On these two samples the camera rolls 2 degrees per unit of player x: x 5 gives 10
        // degrees and x 2.5 gives 5.
        Assert.Equal(10, cam.localEulerAngles.z, 3);
        Player.Instance.transform.position = new Vector3(2.5f, 0, 0);
        Engine.Step(Frame);
        Assert.Equal(5, cam.localEulerAngles.z, 3);
    }

    [Fact]
    public void BallControl_KeysPushAndTurnTheBall()
    {
        Rigidbody ball = Player.Instance.GetComponent<Rigidbody>();
        Engine.SetKey(KeyCode.UpArrow, true);
        Engine.SetKey(KeyCode.LeftArrow, true);
        // Holding up and left for half a second gives a speed of 30 along z and a negative spin
        // about y.
        Run(.5f);

        Assert.Equal(new Vector3(0, 0, 30), ball.velocity);
        Assert.True(ball.angularVelocity.y < 0);

        PhysicsBallControl.Instance.JoystickControls(1);
        Engine.Step(Frame);
        // A full joystick input turns the model by -9 degrees, read back as 351 because
        // localEulerAngles stays within 0 to 360.
        Assert.Equal(360 - 9, PhysicsBallControl.Instance.PlayerModel.localEulerAngles.y, 3);
        PhysicsBallControl.Instance.ReleaseJoystick();
        Run(.5f);
        Assert.Equal(0, PhysicsBallControl.Instance.currentRotation);
    }

    [Fact]
    public void ColorTintFade_CyclesEachTargetAlongTheGradient()
    {
        ColorTintFade fade = Get<ColorTintFade>("ColorTintFade");
        // All five targets share one colour. A quarter second in, its red channel is near half; at
        // half a second it is pure blue, and at one second red again.
        Run(.25f);
        Color mid = fade.ImageColor.color;
        Assert.InRange(mid.r, .4f, .6f);
        Assert.Equal(mid, fade.MaterialColor.color);
        Assert.Equal(mid, fade.RendererColor.color);
        Assert.Equal(mid, fade.TextColor.color);
        Assert.Equal(mid, fade.UIText.color);
        Run(.25f);
        Assert.Equal(Color.blue, fade.ImageColor.color);
        Run(.5f);
        Assert.Equal(Color.red, fade.ImageColor.color);
    }

    [Fact]
    public void DistanceMark_ShowsDistanceOrMultiplier()
    {
        DistanceMark mark = Get<DistanceMark>("DistanceMark");

        // Without the multiplier flag, the mark shows the distance with an m suffix and colours
        // its line.
        mark.Initialize(false, false, 150, Color.green);
        Assert.Equal("150m", mark.distanceMarkText.text);
        Assert.Equal(Color.green, mark.lineRenderer.color);

        mark.Initialize(true, false, 0, Color.green);
        // With the flag, it shows X3, turns the distance text to the multiplier colour, enables
        // the multiplier trigger and sorts the text on the Score layer.
        Assert.Equal("X3", mark.multiplierMarkText.text);
        Assert.Equal(mark.multiplierMarkColor, mark.distanceMarkText.color);
        Assert.True(mark.multiplierTrigger.activeSelf);
        Assert.Equal("Score", mark.distanceMarkText.GetComponent<Renderer>().sortingLayerName);
    }

    [Fact]
    public void CaptureMode_AppliesItsThemeAndHidesTheUI()
    {
        CaptureManager capture = Get<CaptureManager>("CaptureManager");
        capture.gameObject.SetActive(true);
        // A texture is put on the ball first so the test can see the theme clear it.
        Player.Instance.ballRenderer.material.mainTexture = new Texture();

        capture.InitializeCaptureTheme();

        // The theme swaps both pin textures, tints the ball magenta, shows the capture trail and
        // sets every UI panel's alpha to 0.
        Assert.Equal("CapturePinBody", Get<Pin>("Pin").PinBodyRenderer.material.mainTexture.name);
        Assert.Equal("CapturePinStripe", Get<Pin>("Pin").PinBorderRenderer.material.mainTexture.name);
        Assert.Equal(new Color(1, 0, 1), Player.Instance.ballRenderer.material.color);
        Assert.Null(Player.Instance.ballRenderer.material.mainTexture);
        Assert.True(capture.captureTrail.activeSelf);
        Assert.All(UIController.Instance.UIPanels, panel => Assert.Equal(0, panel.alpha));
    }

    [Fact]
    public void Ads_RewardedAdReachesTheButtonOnlyWhenItFills()
    {
        RewardedButton button = Resources.FindObjectsOfTypeAll<RewardedButton>().Single();
        // The rewarded button starts hidden and appears one frame after an ad loads.
        Assert.False(button.gameObject.activeSelf);

        RewardBasedVideoAd.Instance.LoadForTest();
        Engine.Step(Frame);
        Assert.True(button.gameObject.activeSelf);

        button.ShowRewarded();
        // Showing the ad pauses the game with timeScale 0.
        Assert.Equal(0, Time.timeScale);
        RewardBasedVideoAd.Instance.FinishForTest("coins", 1);
        Run(1);

        Assert.Equal(1, Time.timeScale);
        // Finishing the ad restores timeScale, pays 100 cash, writes the log lines in the formats
        // of the GameAnalytics and Tenjin stubs, and hides the button.
        Assert.Equal(100, UpgradeManager.Instance.CurrentCash);
        Assert.True(Logged("GameAnalytics design event: Rewarded:Displayed:ShopReward"));
        Assert.True(Logged("Tenjin event: Rewarded:Watched:ShopReward"));
        Assert.False(button.gameObject.activeSelf);
    }
}
