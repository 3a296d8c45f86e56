/*
 * Checks the game's rules against a freshly built scene. Each fact finds scene objects by name
 * through Get, drives them by calling their methods or by stepping frames with Run, and then
 * checks state, saved files and log lines. The base constructor has already loaded the scene and
 * stepped one frame, so singletons such as CurveManager.Instance are ready when a fact begins.
 * Some facts call Load again partway through to show that saved state survives a scene rebuild.
 */
using System;
using System.IO;
using System.Linq;
using BansheeGz.BGSpline.Curve;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The rules, branches and error paths that the jobs rest on.
public class RuleTests : SceneTest
{
    [Fact]
    public void Track_TangentAtOrPastTheEndIsZero_AndClearEmptiesIt()
    {
        CurveManager track = CurveManager.Instance;
        // Both the track's current end distance and a point 5 units past it give a zero tangent.
        Assert.Equal(Vector3.zero, track.CalcTangentByDistance(track.CurrentCurveDistance));
        Assert.Equal(Vector3.zero, track.CalcTangentByDistance(track.CurrentCurveDistance + 5));
        // A reference is kept so that, after clearing, the test can show the curve object was
        // destroyed and not only removed from the list.
        BGCurve curve = track.GeneratedCurves[0];

        track.ClearGenerated();

        Assert.Empty(track.GeneratedCurves);
        Assert.Empty(track.GeneratedMath);
        Assert.Equal(0, track.CurrentCurveDistance);
        // Unity's overloaded == treats a destroyed object as null, so this passes only if
        // ClearGenerated destroyed the curve.
        Assert.True(curve == null);
    }

    [Fact]
    public void Track_AddPointExtendsTheEditedCurve_OrLogsWithoutOne()
    {
        CurveManager track = CurveManager.Instance;
        // The edited curve starts with three points, since one added point makes the count 4, so
        // index 2 is its old end.
        Vector3 last = track.Generated.Points[2].PositionWorld;

        track.AutoGeneratePoint();

        Assert.Equal(4, track.Generated.PointsCount);
        Vector3 added = track.Generated.Points[3].PositionWorld - last;
        // The new point lies 30 ahead on z and 5 to one side on x. Math.Abs accepts either side,
        // and both checks use a precision of 3 decimal places.
        Assert.Equal(5, Math.Abs(added.x), 3);
        Assert.Equal(30, added.z, 3);
        // With no edited curve, AutoGeneratePoint is expected to log a message rather than throw.
        track.Generated = null;
        track.AutoGeneratePoint();
        Assert.True(Logged("No curve to add point to"));
    }

    [Fact]
    public void Pattern_ApplyToCurveBendsPinsAndBlocks_AndRefusesTooFar()
    {
        Pattern pattern = Get<Pattern>("Pattern");
        BGCurve curve = Get<BGCurve>("CurveTemplate");
        // A separate math object over the same template gives expected positions and tangents that
        // do not depend on the pattern's own calculation.
        BGCurveBaseMath math = new BGCurveBaseMath(curve, new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.PositionAndTangent));
        Transform pin = Get<Transform>("Pin");
        Transform block = Get<Transform>("ObstaclesBlock1");

        pattern.ApplyPatternToCurve(curve);

        // The pin at distance 10 sits on the curve, offset one unit along its own right vector,
        // and faces along the curve's tangent.
        Assert.Equal(math.CalcPositionByDistance(10) + pin.right, pin.position);
        Assert.Equal(math.CalcTangentByDistance(10), pin.forward);
        Assert.False(pin.GetComponent<Rigidbody>().useGravity);
        // The block at distance 30 is offset one unit to its left, the opposite side from the pin.
        Assert.Equal(math.CalcPositionByDistance(30) - block.right, block.position);
        // With the pin moved out to z 500, a second apply logs "too far" together with that
        // distance.
        pin.position = new Vector3(0, 0, 500);
        pattern.ApplyPatternToCurve(curve);
        Assert.True(Logged("too far : 500"));
    }

    [Fact]
    public void Pattern_PinCurveContinuesFromTheLastEnd_AndSpawnsGroupsByShare()
    {
        Pattern pattern = Get<Pattern>("Pattern");
        // The share is set above 100 before spawning, and the later NotEmpty check requires
        // PinGroups to appear.
        SpawnManager.Instance.PinGroupPercentage = 101;

        pattern.SpawnPinsOnCurve();
        BGCurveBaseMath math = new BGCurveBaseMath(pattern.PinCurve, new BGCurveBaseMath.Config(BGCurveBaseMath.Fields.PositionAndTangent));
        // The end point's forward must match, within 0.03 on x, the tangent that the curve's math
        // reports at GetDistance(-1).
        Assert.InRange(pattern.PinCurve.Points[1].PointTransform.forward.x - math.CalcTangentByDistance(math.GetDistance(-1)).x, -.03f, .03f);
        Vector3 end = pattern.PinCurve.Points[1].PositionWorld;
        float angle = pattern.PinCurve.Points[1].PointTransform.localEulerAngles.y;
        // The end is stored in a static field, so the next pin curve can carry on from it. Load
        // resets that field for each test.
        Assert.Equal(end, Pattern.lastCurveEnd);
        Assert.NotEmpty(pattern.GetComponentsInChildren<PinGroup>());

        pattern.SpawnPinsOnCurve();
        // The second curve starts 5 units further on z than the first one ended, and its end keeps
        // the same yaw.
        Assert.Equal(end + new Vector3(0, 0, 5), pattern.PinCurve.Points[0].PositionWorld);
        Assert.Equal(angle, pattern.PinCurve.Points[1].PointTransform.localEulerAngles.y);
    }

    [Fact]
    public void AutoPattern_EmptyListSpawnsNothingAndLogs()
    {
        AutoPattern auto = Get<AutoPattern>("AutoPattern");
        auto.AvailablePatterns.Clear();

        auto.SpawnAutoPattern();

        Assert.True(Logged("No pattern to spawn in list"));
        // Spawning from an empty list must create no pattern named "Auto Pattern".
        Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<Pattern>(), p => p.name.Contains("Auto Pattern"));
    }

    [Fact]
    public void AutoPattern_ExactListPlacesEachPatternOnceInOrder()
    {
        AutoPattern auto = Get<AutoPattern>("AutoPattern");
        auto.ExactList = true;

        auto.SpawnAutoPattern();

        Transform[] rows = AutoPatternRows(out Pattern spawned);
        // The rows are the direct children of the spawned pattern, excluding its trigger. With
        // ExactList, each listed pattern appears once, in list order.
        Assert.Equal(new[] { "PinRow(Clone)", "BlockRow(Clone)" }, rows.Select(t => t.name));
        // The second row sits 50 along z, and the trigger is placed at that same offset.
        Assert.Equal(new Vector3(0, 0, 50), rows[1].localPosition);
        Assert.Equal(new Vector3(0, 0, 50), spawned.trigger.transform.localPosition);
    }

    [Fact]
    public void AutoPattern_RepeatSpawnsOnePatternThroughout()
    {
        AutoPattern auto = Get<AutoPattern>("AutoPattern");
        auto.RepeatPattern = true;

        auto.SpawnAutoPattern();

        // With RepeatPattern set, every row carries the same name.
        Assert.Single(AutoPatternRows(out Pattern spawned).Select(t => t.name).Distinct());
    }

    [Fact]
    public void Obstacles_GroupExplodesOnlyOnce()
    {
        ObstacleBlockGroup group = Get<ObstacleBlockGroup>("Obstacles");
        ParticleSystem debris = FeedbackManager.Instance.ObstacleDestroyedFX;
        group.ExplodeGroup();
        // The debris effect is stopped after the first explosion, so any play seen afterwards can
        // only come from the second call.
        debris.Stop();

        group.ExplodeGroup();

        Assert.False(debris.isPlaying);
    }

    [Fact]
    public void Obstacles_SwingOnEachAxisFromTheLocalRestSpot_AndLoopTogether()
    {
        MoveObject mover = Get<MoveObject>("MovingObstacle");
        Transform parent = new GameObject("MoverParent").transform;
        parent.position = new Vector3(0, 0, 100);
        mover.transform.parent = parent;
        // Only Y and Z move, each with its own target and speed. The mover is parented under an
        // object at z 100 before it runs.
        mover.moveX = false;
        mover.moveY = mover.moveZ = true;
        mover.yTargetPosition = 1;
        mover.ySpeed = 1;
        mover.zTargetPosition = 2;
        mover.zSpeed = 2;
        Player.Instance.launchingPhase = true;

        // Run rounds to whole frames: 2.75 s is 165 frames, and the later checks fall at 4.25 s
        // and 6.75 s in total.
        Run(2.75f);
        Assert.Equal(4, mover.transform.position.z);
        Run(1.5f);
        Assert.Equal(0, mover.transform.position.y);
        Run(2.5f);
        Assert.Equal(2, mover.transform.position.y);
    }

    [Fact]
    public void Bonus_SavedRewardTimeIsReadBackAndShowsTheTimeLeft()
    {
        // The save holds, as text, the DateTime.ToBinary value of a moment 600 seconds ago. After
        // a reload the display reads 00:50:00, or 00:49:5x once a few seconds have passed, so the
        // cooldown ends one hour after the saved time.
        File.WriteAllText(Path.Combine(DataPath, "bm.sec"), DateTime.Now.AddSeconds(-600).ToBinary().ToString());
        Load();
        Run(.1f);

        Assert.Matches("^00:(50:00|49:5[0-9])$", Get<Text>("CooldownDisplayer").text);
        // While the cooldown runs, the inactive bonus object is shown and the active one is
        // hidden.
        Assert.False(BonusManager.Instance.ActiveBonusGO.activeSelf);
        Assert.True(BonusManager.Instance.InactiveBonusGO.activeSelf);
    }

    [Fact]
    public void Bonus_MissingSaveIsCreated_BrokenSaveIsLoggedAndTheBonusIsReady()
    {
        // The constructor's Load ran in a fresh data folder, so the missing file was logged and a
        // new one was written holding DateTime.MinValue.
        Assert.True(Logged("No file to load at path"));
        Assert.Equal(DateTime.MinValue.ToBinary().ToString(), File.ReadAllText(Path.Combine(DataPath, "bm.sec")));

        // Text that cannot be parsed is logged as a deserialize failure, and the bonus is then
        // offered as ready.
        File.WriteAllText(Path.Combine(DataPath, "bm.sec"), "broken");
        Load();
        Run(.1f);

        Assert.True(Logged("Unable to deserialize Daily infos"));
        Assert.True(BonusManager.Instance.ActiveBonusGO.activeSelf);
    }

    [Fact]
    public void Upgrade_WithoutEnoughCashFailsKeepsTheCashAndFlashesTheCost()
    {
        Upgrade fireTime = Get<Upgrade>("FireTimeUpgrade");
        Text cost = Get<Text>("FireTimeUpgradeCost");
        // 100 cash is too little for the first fire-time level, so both attempts fail. The level
        // and cash stay the same, the cost turns red and the failed-upgrade sound plays.
        UpgradeManager.Instance.AddCash(100);

        fireTime.TryUpgrade();
        fireTime.TryUpgrade();

        Assert.Equal(0, fireTime.CurrentLevel);
        Assert.Equal(100, UpgradeManager.Instance.CurrentCash);
        Assert.Equal(Color.red, cost.color);
        Assert.Equal("FailedUpgrade", SoundManager.Instance.GetComponent<AudioSource>().clip.name);
        // After half a second, the cost colour is back to white.
        Run(.5f);
        Assert.Equal(Color.white, cost.color);
    }

    [Fact]
    public void BallColorUpgrade_RefusesPastTheLastColour()
    {
        BallColorUpgrade ball = Get<BallColorUpgrade>("BallColorUpgrade");
        // Buying three colours costs 100, 200 and 300, which leaves 400 of the 1000. At the third
        // colour, the coming-soon text is shown.
        UpgradeManager.Instance.AddCash(1000);
        ball.TryUpgrade();
        ball.TryUpgrade();
        ball.TryUpgrade();
        Assert.Equal(3, PlayerPrefs.GetInt("BallColor"));
        Assert.True(ball.newBallComingSoonText.gameObject.activeSelf);

        // A fourth attempt is refused without charging. The level stays at 3, and the material
        // stays blue.
        ball.TryUpgrade();

        Assert.Equal(3, ball.CurrentLevel);
        Assert.Equal(1000 - 100 - 200 - 300, UpgradeManager.Instance.CurrentCash);
        Assert.Equal(Color.blue, ball.ballMaterial.color);
    }

    [Fact]
    public void Upgrade_BoughtLevelAndCashLeftAreKeptWhenTheSceneIsLoadedAgain()
    {
        UpgradeManager.Instance.AddCash(500);
        Get<BallColorUpgrade>("BallColorUpgrade").TryUpgrade();

        // After a rebuild, the level of 1 and the 400 left from 500 are both read back.
        Load();

        Assert.Equal(400, UpgradeManager.Instance.CurrentCash);
        Assert.Equal(1, Get<BallColorUpgrade>("BallColorUpgrade").CurrentLevel);
    }

    [Fact]
    public void Shop_ItemLockedByLevelShowsTheLevelAndUnlocksAtIt()
    {
        CustomItem checker = Get<CustomItem>("CheckerBall");
        // The checker ball is locked by level, so its price slot shows the required level, and
        // Action at a lower level does not buy it.
        Assert.Equal("LVL 3", checker.PriceDisplayer.text);
        checker.Action();
        Assert.False(checker.Owned);

        LevelManager.Instance.CurrentLevel = 3;
        // At level 3 the same Action equips the item, vibrates exactly once, and puts the Checker
        // texture on the ball with a white tint.
        checker.Action();

        Assert.True(checker.ParentGroup.IsEquipped(checker));
        Assert.Single(Engine.Log, line => line == "Handheld.Vibrate");
        Assert.Equal("Checker", Player.Instance.ballRenderer.material.mainTexture.name);
        Assert.Equal(Color.white, Player.Instance.ballRenderer.material.color);
    }

    [Fact]
    public void Shop_WithoutCashFails_AndOffersTheAdPanelOnlyWhenAnAdIsReady()
    {
        CustomItem red = Get<CustomItem>("RedBall");
        // In this scene, the sixth UI panel is the ad offer.
        GameObject offer = UIController.Instance.UIPanels[6].gameObject;

        // Without cash, the purchase fails and the price turns red. The offer stays hidden while
        // no rewarded ad is loaded.
        red.Action();
        Assert.False(red.Owned);
        Assert.Equal(Color.red, red.PriceDisplayer.color);
        Assert.False(offer.activeSelf);

        // Once an ad is loaded, a failed purchase opens the offer. After half a second, the price
        // colour goes back to black.
        RewardBasedVideoAd.Instance.LoadForTest();
        red.Action();
        Assert.True(offer.activeSelf);
        Run(.5f);
        Assert.Equal(Color.black, red.PriceDisplayer.color);
    }

    [Fact]
    public void FeedbackText_ReusesFreeTextsAndClonesWhenAllAreBusy()
    {
        FeedbackManager feedback = FeedbackManager.Instance;
        // Three texts are played at once, each lasting 0.2 s. Afterwards the pool holds three, and
        // the third shows "+3".
        for (int i = 1; i <= 3; i++) feedback.PlayFeedbackText(Vector3.zero, 12, 1, 0, 0, .2f, "+" + i, Color.green);

        Assert.Equal(3, feedback.scoreFeedbackTexts.Count);
        Assert.Equal("+3", feedback.scoreFeedbackTexts[2].text);
        // After 1.1 s the first text has finished and its colour is back to white. The next
        // request reuses it instead of cloning, so the count stays 3 and slot 0 shows "+4".
        Run(1.1f);
        Assert.Equal(Color.white, feedback.scoreFeedbackTexts[0].color);
        feedback.PlayFeedbackText(Vector3.zero, 12, 1, 0, 0, .2f, "+4", Color.green);
        Assert.Equal(3, feedback.scoreFeedbackTexts.Count);
        Assert.Equal("+4", feedback.scoreFeedbackTexts[0].text);
    }

    [Fact]
    public void Feedback_StrikeOnFireShowsTheFireText_AndFireEnds()
    {
        FeedbackManager feedback = FeedbackManager.Instance;
        // With fire on and the player turned 30 degrees in yaw, a strike writes STRIKE! into the
        // fire text. That text turns to the player's yaw, while the mayhem text stays at 0.
        feedback.SetFire(true);
        Player.Instance.transform.rotation = Quaternion.Euler(0, 30, 0);

        feedback.ShowStrikeFeedback(Vector3.zero);
        Assert.Equal("STRIKE!", feedback.FireTextFeedback.text);
        Assert.Equal(30, feedback.FireTextFeedbackGO.transform.localEulerAngles.y, 3);
        Assert.Equal(0, feedback.MayhemFeedbackGO.transform.localEulerAngles.y, 3);
        // After 0.3 s, the fire text is back to unit scale and the strike object is no longer
        // tweening.
        Run(.3f);
        Assert.Equal(Vector3.one, feedback.FireTextFeedbackGO.transform.localScale);
        Assert.False(LeanTween.isTweening(feedback.StrikeFeedbackGO));

        // Turning fire off sets the slider outline to black and stops the slider particles.
        feedback.SetFire(false);
        Assert.Equal(Color.black, feedback.SliderFireOutline.effectColor);
        Assert.False(feedback.SliderFireParticles.isPlaying);
    }

    [Fact]
    public void Feedback_3DTextsAreRemovedAfterTheirAnimation_AndAMissedPinLeavesTheStrikeToEnd()
    {
        FeedbackManager feedback = FeedbackManager.Instance;
        feedback.Show3DTextFeedback("Good shot", Vector3.zero, Color.white);
        feedback.Show3DTMPFeedback("Nice", Vector3.zero, .5f);
        feedback.ShowStrikeFeedback(Vector3.zero);
        Run(.3f);

        feedback.ShowMissedPinFeedback(Vector3.zero);
        // FindObjectsOfTypeAll also returns inactive objects, so after 1.8 s in total the two 3D
        // text clones must be destroyed, not just hidden. The missed pin also shrinks the strike
        // feedback to zero scale.
        Run(1.5f);

        Assert.DoesNotContain(Resources.FindObjectsOfTypeAll<GameObject>(), g => g.name == "MayhemText(Clone)" || g.name == "TMPFeedback(Clone)");
        Assert.Equal(Vector3.zero, feedback.StrikeFeedbackGO.transform.localScale);
    }

    [Fact]
    public void Feedback_PinExplosionUsesTheCaptureParticlesInCaptureMode()
    {
        CaptureManager capture = Get<CaptureManager>("CaptureManager");
        // With the capture manager active, pin explosions go to its particles, which emit 120,
        // while the first regular explosion system emits none.
        capture.gameObject.SetActive(true);

        FeedbackManager.Instance.PlayPinExplosionParticles(Vector3.zero);

        Assert.Equal(120, capture.pinExplosionParticles.particleCount);
        Assert.Equal(0, FeedbackManager.Instance.PinExplosionParticles[0].particleCount);
    }

    [Fact]
    public void Feedback_FlashZoomAndBlinkReturn()
    {
        FeedbackManager feedback = FeedbackManager.Instance;
        SpriteRenderer sprite = Get<SpriteRenderer>("MarkLine");
        // The sprite starts green, so the blink's white and the return to green can both be seen.
        sprite.color = Color.green;

        feedback.PlayFlash();
        feedback.ZoomEffect();
        feedback.BeginBlink(sprite);
        // The flash reaches full alpha by 0.1 s, the zoom puts the camera at z -5 by 0.2 s, and
        // the sprite is white at 0.25 s. By 0.45 s, all three are back to where they began.
        Run(.1f);
        Assert.Equal(1, feedback.bombFlash.color.a, 3);
        Run(.1f);
        Assert.Equal(-5, feedback.cam.transform.position.z, 2);
        Run(.05f);
        Assert.Equal(Color.white, sprite.color);
        Run(.2f);
        Assert.Equal(0, feedback.bombFlash.color.a, 3);
        Assert.Equal(0, feedback.cam.transform.position.z, 3);
        Assert.Equal(Color.green, sprite.color);
    }

    [Fact]
    public void Camera_SoftShakeReturnsAfterItsDelay()
    {
        Transform cam = Get<Transform>("Camera");
        CameraFeedback.Instance.ScreenshakeSoft();
        // The soft shake lifts the camera's local y from 5 to 5.2 after 0.05 s and returns it by
        // 0.2 s.
        Run(.05f);
        Assert.Equal(new Vector3(0, 5.2f, -10), cam.localPosition);
        Run(.15f);
        Assert.Equal(new Vector3(0, 5, -10), cam.localPosition);
    }

    [Fact]
    public void BallControl_DriftTurnsTheArrowAndPushesAlongIt()
    {
        PhysicsBallControl control = PhysicsBallControl.Instance;
        control.DRIFT = true;
        Engine.SetKey(KeyCode.RightArrow, true);
        // Holding right while drifting for 0.5 s (30 frames) turns the arrow to a yaw of 25
        // degrees, within a precision of one decimal place.
        Run(.5f);
        Assert.Equal(25, control.DriftArrow.localEulerAngles.y, 1);

        Engine.SetKey(KeyCode.RightArrow, false);
        Engine.SetKey(KeyCode.UpArrow, true);
        // One frame with up held sets the ball's velocity to exactly the arrow's forward vector.
        Engine.Step(Frame);

        Assert.Equal(control.DriftArrow.forward, Player.Instance.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void Ads_WithoutAnAdShowRewardedAsksAgainAndTimeGoesOn_AFailedUnityAdClosesIt_AndShowInterstitialShowsNothing()
    {
        // Single requires exactly one rewarded button, counting inactive ones too. The "No fill"
        // count is taken first, so only new ad requests are measured.
        RewardedButton button = Resources.FindObjectsOfTypeAll<RewardedButton>().Single();
        int requests = Engine.Log.Count(line => line.Contains("No fill"));
        MonetizationManager.Instance.AdShowingFrequency = 0;

        // With no ad loaded, showing a rewarded ad leaves time running, asks for a new ad and pays
        // nothing. The interstitial, requested with a frequency of 0, shows nothing either.
        button.ShowRewarded();
        Assert.Equal(1, Time.timeScale);
        MonetizationManager.Instance.ShowInterstitial();

        Assert.True(Logged("No rewarded loaded to display"));
        Assert.True(Engine.Log.Count(line => line.Contains("No fill")) > requests);
        Assert.True(Logged("No Interstitial to display"));
        Assert.False(Logged("Interstitial:Displayed"));
        Assert.Equal(0, UpgradeManager.Instance.CurrentCash);

        // Under Unity Ads, a rewarded ad closed early gives no shop reward. A boost reward closed
        // the same way logs its Tenjin close event.
        MonetizationManager.Instance.OverrideWithUnityAds = true;
        button.ShowRewarded();
        Assert.Equal(1, Time.timeScale);
        Assert.True(Logged("Rewarded closed before its end: no reward for shopreward"));
        button.RewardType = "boostreward";
        button.ShowRewarded();
        Assert.True(Logged("Tenjin event: Rewarded:Closed:BoostReward"));
    }

    [Fact]
    public void Ads_FailedLoadsAreAskedAgainOnce_AndDeactivatedAdsNeverThrow()
    {
        MonetizationManager ads = MonetizationManager.Instance;
        Func<int> fills = () => Engine.Log.Count(line => line.Contains("No fill"));
        Func<int> interstitials = () => Engine.Log.Count(line => line.Contains("HandleAdFailedEvent"));
        int before = fills(), interstitialsBefore = interstitials();
        // Each request adds the same number of "No fill" lines, so a second request doubles the
        // count.
        ads.RequestRewardBasedVideo();
        int once = fills() - before;
        ads.RequestRewardBasedVideo();
        Assert.Equal(2 * once, fills() - before);

        before = fills();
        // After 10.1 s, the failed rewarded load has been asked for again exactly once more, and
        // the interstitial failure handler has run once.
        Run(10.1f);
        Assert.Equal(before + once, fills());
        Assert.Equal(interstitialsBefore + 1, interstitials());

        // With ads off and the rewarded object null, showing a rewarded ad must leave time running
        // and log no NullReferenceException.
        ads.ActivateAds = false;
        ads.AdmobRewarded = null;
        Resources.FindObjectsOfTypeAll<RewardedButton>().Single().ShowRewarded();
        Run(1);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Logged("NullReferenceException"));
    }

    [Fact]
    public void Ads_ComingBackFromAPauseReconnectsAttribution()
    {
        Func<int> connects = () => Engine.Log.Count(line => line == "Tenjin: connect");
        int before = connects();

        // Pausing adds no connect line, and resuming adds exactly one.
        Engine.Pause(true);
        Assert.Equal(before, connects());
        Engine.Pause(false);

        Assert.Equal(before + 1, connects());
    }
}
