using System.Globalization;
using System.IO;
using System.Linq;
using AdsMethod;
using MIVOBEX.Grids;
using PELRINO;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // A fresh scene, as the program builds it, after its first frame.
    static void NewScene(int unlockLevel = 0)
    {
        // Prefs are wiped first so that a saved unlock level or hint count from an earlier test
        // cannot leak in; with unlockLevel 0 the "UnlockLevel" key stays unset and the game's own
        // default applies.
        PlayerPrefs.DeleteAll();
        if (unlockLevel > 0)
        {
            PlayerPrefs.SetInt("UnlockLevel", unlockLevel);
        }
        // A fixed seed makes anything the game draws from Random come out the same on every run.
        Random.InitState(7);
        SceneBuilder.Build();
        PlayerLoop.Step();
    }

    static void StartLevel1()
    {
        Host.Cell(1);
        PlayerLoop.Step(30);
    }

    static LDRcontroller Ldr => GamingUI.Instance.ldrController;

    static Rigidbody[] Loose => Ldr.legoSelectPart.GetComponentsInChildren<Rigidbody>();

    // The loose piece that matches the preview of the next part.
    static Rigidbody Matching()
    {
        var preview = NextFind.Instance.renderCam.transform.GetChild(0);
        // Clones carry a "(Clone)" suffix, so the preview's name is compared with the loose
        // piece's name plus that suffix; the material must also match, which tells apart two
        // pieces of one part in different colours. Null when no loose piece matches.
        return Loose.FirstOrDefault(p => p.name + "(Clone)" == preview.name && p.GetComponent<Renderer>().sharedMaterial == preview.GetComponent<Renderer>().sharedMaterial);
    }

    static void TapOn(Rigidbody piece)
    {
        var screen = Camera.main.WorldToScreenPoint(piece.position);
        Host.Tap(screen.x, screen.y);
    }

    static string Log(System.Action act)
    {
        var log = new StringWriter();
        var console = System.Console.Out;
        // Everything written to Console while act runs is captured; the finally restores the
        // previous writer even if act throws, so later output is not swallowed.
        System.Console.SetOut(log);
        try
        {
            act();
        }
        finally
        {
            System.Console.SetOut(console);
        }
        return log.ToString();
    }

    [Fact]
    public void MenuShowsTheLevelsThePlayerHasReached()
    {
        NewScene();
        var screen = Host.Look();
        Assert.Contains("cell 1: ???? open, image OpenBox", screen);
        Assert.Contains("cell 2: ???? locked, image none", screen);

        // With UnlockLevel 3, levels 1 and 2 are expected to show their numbers, level 3 is open
        // but unnumbered, level 4 is locked, and 47 cells exist in all.
        NewScene(unlockLevel: 3);
        screen = Host.Look();
        Assert.Contains("cell 1: 01 open", screen);
        Assert.Contains("cell 2: 02 open", screen);
        Assert.Contains("cell 3: ???? open", screen);
        Assert.Contains("cell 4: ???? locked", screen);
        Assert.Equal(47, screen.Split('\n').Count(line => line.StartsWith("cell ")));
    }

    [Fact]
    public void SavedLevelOutsideTheListWrapsAround()
    {
        NewScene(unlockLevel: 48);
        // Forty-eight lies past the 47 levels, so the index is expected to wrap to 1; an
        // UnlockLevel of -1 wraps the other way to 47.
        Assert.Equal(1, MenuController.Instance.curLevelIndex);
        PlayerPrefs.SetInt("UnlockLevel", -1);
        SceneBuilder.Build();
        Assert.Equal(47, MenuController.Instance.curLevelIndex);
    }

    [Fact]
    public void TappingACellStartsItsLevel()
    {
        NewScene();
        StartLevel1();
        // In the LDraw text a line of type "1 " places one part, so their count is the number of
        // parts expected both in the model and among the loose pieces.
        int lines = File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources/LDR/01.txt")).Count(l => l.StartsWith("1 "));
        Assert.Equal(lines, Ldr.legoPivot.transform.childCount);
        Assert.Equal(lines, Loose.Length);
        Assert.Equal(Ldr.legoPivot.transform.GetChild(0).name + "(Clone)", NextFind.Instance.renderCam.transform.GetChild(0).name);
        Assert.Equal(0, MenuController.Instance.canvasGroup.alpha);
        Assert.False(MenuController.Instance.canvasGroup.blocksRaycasts);

        NewScene();
        // Cell 2 is locked on a fresh save, so tapping it must not open the gaming view.
        Host.Cell(2);
        Assert.False(MenuController.Instance.gamingPivot.activeSelf);
    }

    [Fact]
    public void FastScrollStopSwallowsTheNextStartUntilAnEndIsReached()
    {
        NewScene();
        var menu = MenuController.Instance;
        var grid = menu.menuGridAdapter;
        menu.stoped = false;
        // A horizontal velocity of 200 is expected to leave stoped false, while a vertical one of
        // 400 sets it and zeroes the velocity.
        grid.Velocity = new Vector3(200, 0, 0);
        grid.StopMovement();
        Assert.False(menu.stoped);
        grid.Velocity = new Vector3(0, 400, 0);
        grid.StopMovement();
        Assert.True(menu.stoped);
        Assert.Equal(Vector3.zero, grid.Velocity);

        // While stoped is set, the first MenuStartLevel is swallowed and only clears the flag; the
        // second call opens the level.
        menu.MenuStartLevel(1);
        Assert.False(menu.gamingPivot.activeSelf);
        Assert.False(menu.stoped);
        menu.MenuStartLevel(1);
        Assert.True(menu.gamingPivot.activeSelf);
        // During the fade a second request is ignored.
        menu.ShowMenu();
        Assert.True(menu.gamingPivot.activeSelf);

        menu.stoped = true;
        // Scrolling to group 7 keeps the flag, while reaching group 0 or group 15, the ends,
        // clears it.
        grid.ScrollToGroup(7, 0.2f, 0);
        Assert.True(menu.stoped);
        grid.ScrollToGroup(0, 0.2f, 0);
        Assert.False(menu.stoped);
        menu.stoped = true;
        grid.ScrollToGroup(15, 0.2f, 0);
        Assert.False(menu.stoped);
    }

    [Fact]
    public void LevelTextIsReadStepByStep()
    {
        NewScene();
        MenuController.Instance.gamingPivot.SetActive(true);
        // A device whose numbers use a decimal comma.
        var culture = CultureInfo.CurrentCulture;
        var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        comma.NumberFormat.NumberDecimalSeparator = ",";
        comma.NumberFormat.NumberGroupSeparator = ".";
        CultureInfo.CurrentCulture = comma;
        try
        {
            Ldr.StartGame(string.Join("\n",
                "1 4 0 0 0 1 0 0 0 1 0 0 0 1 3001.dat",
                "0 step",
                "1 x 0 -24 0 1 0 0 0 1 0 0 0 1 3003.DAT",
                "0 STEP",
                "1 1 0 -48 0 1 0 0 0 1 0 0 0 1 9999.dat",
                "1 14 0 -48.5 0 1 0 0 0 1 0 0 0 1 3004.dat",
                "",
                "1 15 0 -72 0 1 0 0 0 1 0 0 0 1 3001.dat"));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        PlayerLoop.Step();
        // From the text, 9999.dat is expected to be dropped, 3003.DAT to load despite its upper
        // case, and the line after the empty one not to be read at all.
        Assert.Equal(new[] { "3001", "3003", "3004" }, Ldr.legoPivot.transform.Cast<Transform>().Select(t => t.name));
        // The colour "x" cannot be read, yet that piece is expected to get Material_4, the same as
        // the piece before it.
        Assert.Equal(new[] { "Material_4", "Material_4", "Material_14" }, Loose.Select(p => p.GetComponent<Renderer>().sharedMaterial.name));
        // The y of -48.5 in the text is expected at world y 0.485, a scale of -0.01 with the
        // pivot's own placement included.
        Assert.Equal(new Vector3(0, 0.485f, 0), Ldr.legoPivot.transform.GetChild(2).position);
    }

    [Fact]
    public void TappingTheMatchingPiecePlacesIt()
    {
        NewScene();
        StartLevel1();
        var first = Ldr.legoPivot.transform.GetChild(0);
        var wrong = Loose.Single(p => p != Matching());
        // Level 1 leaves exactly two loose pieces, so Single finds the one that does not match;
        // tapping it must leave both loose and keep the first model part highlighted.
        TapOn(wrong);
        Assert.Equal(2, Loose.Length);
        Assert.Equal(Ldr.highLightMat, first.GetComponent<Renderer>().sharedMaterial);

        var piece = Matching();
        var material = piece.GetComponent<Renderer>().sharedMaterial;
        TapOn(piece);
        Assert.Single(Loose);
        // After 40 frames the tapped piece is expected to be gone, the first model part to show
        // the piece's material, and the highlight and preview to move on to the next part.
        PlayerLoop.Step(40);
        Assert.True(piece.gameObject == null);
        Assert.True(first.gameObject.activeSelf);
        Assert.Equal(material, first.GetComponent<Renderer>().sharedMaterial);
        var second = Ldr.legoPivot.transform.GetChild(1);
        Assert.True(second.gameObject.activeSelf);
        Assert.Equal(Ldr.highLightMat, second.GetComponent<Renderer>().sharedMaterial);
        Assert.Equal("3004(Clone)", NextFind.Instance.renderCam.transform.GetChild(0).name);
    }

    [Fact]
    public void DraggedPieceFollowsThePointerAndStaysOnTheTable()
    {
        NewScene();
        StartLevel1();
        var piece = Loose.Single(p => p != Matching());
        var start = piece.position;
        var screen = Camera.main.WorldToScreenPoint(start);
        Host.Drag(screen.x, screen.y, screen.x + 400, screen.y + 300);
        var released = piece.position;
        Assert.True(released.x > start.x + 0.3f && released.z > start.z + 0.3f);
        Assert.NotEqual(Vector3.zero, piece.velocity);

        PlayerLoop.Step(5);
        Assert.NotEqual(released, piece.position);
        PlayerLoop.Step(300);
        Assert.InRange(piece.position.x, -1.3f, 1.3f);
        Assert.InRange(piece.position.z, -7.5f, -2.5f);
    }

    [Fact]
    public void PlacingEveryPieceWinsTheLevel()
    {
        NewScene();
        StartLevel1();
        var log = Log(() =>
        {
            // Matching returns null once no loose piece matches the preview, which ends the loop
            // after the last piece.
            while (Matching() != null)
            {
                TapOn(Matching());
                PlayerLoop.Step(40);
            }
        });
        Assert.Contains("PlayOneShot win", log);
        // Winning level 1 raises UnlockLevel from unset to 2.
        Assert.Equal(2, PlayerPrefs.GetInt("UnlockLevel", 0));
        Assert.True(GamingUI.Instance.winPanel.activeSelf);
        Assert.Equal(0, BtnShowHint.Instance.GetComponent<CanvasGroup>().alpha);
        Assert.Equal(0, NextFind.Instance.GetComponent<CanvasGroup>().alpha);

        Host.Press("Menu", "ShowMenu");
        PlayerLoop.Step(30);
        Assert.Equal(1, MenuController.Instance.canvasGroup.alpha);
        Assert.Contains("cell 1: 01 open", Host.Look());
        Assert.Contains("cell 2: ???? open", Host.Look());
    }

    [Fact]
    public void WinningAnEarlierLevelKeepsTheUnlockLevel()
    {
        NewScene(unlockLevel: 3);
        MenuController.Instance.curLevelIndex = 1;
        // With UnlockLevel 3, finishing level 1 must not lower it; finishing level 47, the last,
        // wraps the index back to 1.
        MenuController.Instance.SetToNextLevel();
        Assert.Equal(3, PlayerPrefs.GetInt("UnlockLevel", 0));
        MenuController.Instance.curLevelIndex = 47;
        MenuController.Instance.SetToNextLevel();
        Assert.Equal(1, MenuController.Instance.curLevelIndex);
    }

    [Fact]
    public void HintsPulseTheMatchingPieceThenCostARewardVideo()
    {
        NewScene();
        StartLevel1();
        // A fresh save has five hints and a press spends one; 10 frames later the matching piece
        // is expected to be scaled up past 110 as its pulse.
        Assert.Equal("x5", BtnShowHint.Instance.numText.text);
        Host.Press("Hint", "BtnPush");
        Assert.Equal("x4", BtnShowHint.Instance.numText.text);
        PlayerLoop.Step(10);
        Assert.True(Matching().transform.localScale.x > 110);

        // With no hints left, a press is expected to show the video icon; one frame later
        // HintCount is expected at 2, and a further ShowReward leaves it at 2.
        PlayerPrefs.SetInt("HintCount", 0);
        Host.Press("Hint", "BtnPush");
        Assert.True(BtnShowHint.Instance.videoImg.enabled);
        PlayerLoop.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("HintCount", 5));
        AdsReflection.ShowReward();
        PlayerLoop.Step();
        Assert.Equal(2, PlayerPrefs.GetInt("HintCount", 5));
    }

    [Fact]
    public void AdHandlersRunWhenTheAdServiceAnswers()
    {
        NewScene();
        Assert.True(AdsManager.instance.IsAdsInitSucceed());
        Assert.True(AdsReflection.IsAvailableInterstitial());

        int impressions = 0, firstClosed = 0, secondClosed = 0;
        AdsReflection.OnBannerImpression(() => impressions++);
        AdsReflection.ShowBanner();
        PlayerLoop.Step();
        Assert.Equal(1, impressions);

        AdsReflection.AddInterstitialCloseAction(() => firstClosed++);
        AdsReflection.AddInterstitialCloseAction(() => secondClosed++);
        AdsReflection.ShowInter();
        PlayerLoop.Step();
        // Two close actions are added, but the expected pair (0, 1) means only the one added last
        // runs.
        Assert.Equal((0, 1), (firstClosed, secondClosed));
    }

    [Fact]
    public void FakeRewardVideoRewardsOnlyWhenWatchedToTheEnd()
    {
        NewScene();
        int rewards = 0;
        AdsRoot.RewardCompleteAddAction(() => rewards++);
        Host.Press("FakeAds", "ShowRewardVideo");
        PlayerLoop.Step(60);
        Host.Press("FakeAds", "OnClickCloseRewardVideo");
        Assert.Equal(0, rewards);

        Host.Press("FakeAds", "ShowRewardVideo");
        PlayerLoop.Step(400);
        Assert.Equal("", FakeAds.instance.rewardVideoCountTimeText.text);
        Host.Press("FakeAds", "OnClickCloseRewardVideo");
        Assert.Equal(1, rewards);
        Assert.False(FakeAds.instance.RewardVideo.activeSelf);
    }

    [Fact]
    public void AnalyticsEventsReachThePlugin()
    {
        var sent = com.velriria.analytics.Analytics.sent;
        Analytics.SetThinkTrackEvent("level_start");
        Assert.Equal("logThinkingDataEvent level_start {}", sent.Last());
        int count = sent.Count;
        // An empty event name is expected to send nothing.
        AdsReflection.AnalyticsLogEvent("");
        Assert.Equal(count, sent.Count);
    }

    [Fact]
    public void NativeUtilitiesSampleTalksToTheDevice()
    {
        NewScene();
        // On a new device no earlier capture lies on disk.
        string PressWithNoCapture(string method) => Log(() =>
        {
            File.Delete(Path.Combine(Application.persistentDataPath, "test_image.png"));
            Host.Press("CommonUtilsSample", method);
            PlayerLoop.Step(2);
        });
        var log = PressWithNoCapture("ShareInstagram");
        Assert.Contains("返回的代码:1", log);
        Assert.Contains("Toast: =====结果:请先安装instagram，才能使用此功能", log);
        Assert.DoesNotContain("文件不存在", log);
        Assert.Contains("分享成功", PressWithNoCapture("ShareMoreInLocal"));
        Assert.Contains("====保存成功", PressWithNoCapture("SaveVideo"));

        Host.Press("CommonUtilsSample", "CopyTextToClipboard");
        Assert.Equal("测试粘贴板", com.velriria.utils.CommonUtils.clipboard);

        log = Log(() =>
        {
            Host.Press("CommonUtilsSample", "RequestAndroidPermission");
            Host.Press("CommonUtilsSample", "CheckAndroidPermission");
        });
        Assert.Contains("Toast: 已经拥有本地存储权限", log);
    }

    [Fact]
    public void ModelSpinsOnceTheFirstPieceLands()
    {
        NewScene();
        StartLevel1();
        var model = Ldr.legoPivot.transform;
        PlayerLoop.Step(60);
        // After 60 frames the model is expected at a yaw of 210 degrees to one decimal place; once
        // the first piece lands, each further 60 frames turn it back by 30 degrees.
        Assert.Equal(210, model.rotation.eulerAngles.y, 1);
        TapOn(Matching());
        PlayerLoop.Step(40);
        float before = model.rotation.eulerAngles.y;
        PlayerLoop.Step(60);
        Assert.Equal(before - 30, model.rotation.eulerAngles.y, 1);
    }
}
