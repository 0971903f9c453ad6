/*
 * Creates every object and component the game scripts read, and assigns their public fields. It
 * uses the names that Program's Look and Press search for. Build calls PlayerLoop.Reset before
 * making anything, and Program calls Build once before the first frame. Child is the only helper,
 * and every object is made through it under the root.
 */
using Com.TheFallenGames.OSA.CustomAdapters.GridView;
using MIVOBEX.Grids;
using PELRINO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ValteRo;

/// <summary>
/// Makes in code what the Unity scene holds, each field wired as the inspector would. It builds
/// under an inactive root and then activates it, as a scene load does.
/// </summary>
public static class SceneBuilder
{
    public static void Build()
    {
        PlayerLoop.Reset();
        var root = new GameObject("Scene");
        // Under an inactive root, Awake of each added component waits until the root is activated
        // at the end, when every field below has been set. On an active object, Unity calls Awake
        // during AddComponent, while those fields would still be empty.
        root.SetActive(false);

        // Looks down at the table from its near side, so that every loose piece is on screen.
        var mainCamera = Child(root, "Main Camera");
        // The tag lets Camera.main find this camera, which Look uses to turn piece positions into
        // screen points.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 5, -11);
        // The direction (0, -5, 6) points down and forward, about 40 degrees below horizontal.
        mainCamera.transform.rotation = Quaternion.LookRotation(new Vector3(0, -5, 6), Vector3.up);
        mainCamera.AddComponent<Camera>();
        Child(root, "EventSystem").AddComponent<EventSystem>();

        // Covers the bounds LDRcontroller clamps to, its top just under y -0.27.
        var table = Child(root, "Table");
        table.layer = 10;
        // With a box 1 unit high centred at y -0.771, the top face is at -0.271. The box spans x
        // from -1.3 to 1.3 and z from -7.5 to -2.5.
        table.transform.position = new Vector3(0, -0.771f, -5);
        table.AddComponent<BoxCollider>().size = new Vector3(2.6f, 1, 5);

        var gamingPivot = Child(root, "GamingPivot");
        // Starting inactive makes Look report the menu until a level shows the gaming pivot.
        gamingPivot.SetActive(false);
        var ldr = Child(gamingPivot, "LDRcontroller").AddComponent<LDRcontroller>();
        ldr.legoPivot = Child(gamingPivot, "LegoPivot").AddComponent<SelfRotate>();
        ldr.legoPivot.rotateSpeed = new Vector3(0, -30, 0);
        ldr.legoSelectPart = Child(gamingPivot, "LegoSelectPart").transform;
        // Look treats any part whose renderer still has this material as unplaced, comparing by
        // reference, not by name.
        ldr.highLightMat = new Material { name = "HighLight" };
        ldr.dizuoPivot = Child(gamingPivot, "Dizuo").transform;
        var nextFind = Child(gamingPivot, "NextFind");
        nextFind.AddComponent<CanvasGroup>();
        nextFind.AddComponent<NextFind>().renderCam = Child(nextFind, "RenderCam").AddComponent<Camera>();
        var hint = Child(gamingPivot, "Hint");
        hint.AddComponent<CanvasGroup>();
        var btnShowHint = hint.AddComponent<BtnShowHint>();
        btnShowHint.numText = Child(hint, "Num").AddComponent<Text>();
        btnShowHint.videoImg = Child(hint, "Video").AddComponent<Image>();

        var gamingUI = Child(root, "GamingUI").AddComponent<GamingUI>();
        gamingUI.ldrController = ldr;
        gamingUI.winPanel = Child(gamingUI.gameObject, "WinPanel");
        gamingUI.winPanel.SetActive(false);

        var menuObject = Child(root, "Menu");
        var menu = menuObject.AddComponent<MenuController>();
        menu.canvasGroup = menuObject.AddComponent<CanvasGroup>();
        menu.gamingPivot = gamingPivot;
        var grid = menu.menuGridAdapter = Child(menuObject, "Grid").AddComponent<MenuGridAdapter>();
        grid.Content = Child(grid.gameObject, "Content").transform;
        grid.Content.gameObject.AddComponent<ContentTest>();
        var cell = Child(grid.gameObject, "Cell");
        // The template stays inactive. The grid clones it under Content and activates each clone,
        // so only clones show, and Look never finds the template, which sits outside Content.
        cell.SetActive(false);
        // Look finds these children by name, so the names Image and LevelName must stay as they
        // are.
        Child(cell, "TitleText").AddComponent<Text>();
        Child(cell, "BackgroundImage").AddComponent<Image>();
        Child(cell, "CellButton").AddComponent<CellBtn>();
        var image = Child(cell, "Image");
        image.AddComponent<ImageLoader>().image = image.AddComponent<Image>();
        var lockImage = Child(cell, "Lock");
        lockImage.AddComponent<Image>();
        Child(lockImage, "Lock2").AddComponent<Image>();
        Child(cell, "LevelName").AddComponent<Text>();
        // Three cells per group means seven levels would give rows of 3, 3 and 1.
        grid.Parameters = new GridParams { cellTemplate = cell, cellsPerGroup = 3 };

        var sound = Child(root, "Sound");
        sound.AddComponent<AudioSource>();
        var soundController = sound.AddComponent<SoundController>();
        soundController.btnSound = new AudioClip { name = "btn" };
        soundController.wrongSound = new AudioClip { name = "wrong" };
        soundController.winSound = new AudioClip { name = "win" };

        Child(root, "AdsManager").AddComponent<AdsManager>();
        var fakeAdsObject = Child(root, "FakeAds");
        var fakeAds = fakeAdsObject.AddComponent<FakeAds>();
        fakeAds.TopBanner = Child(fakeAdsObject, "TopBanner");
        fakeAds.BottomBanner = Child(fakeAdsObject, "BottomBanner");
        fakeAds.Interstitial = Child(fakeAdsObject, "Interstitial");
        fakeAds.RewardVideo = Child(fakeAdsObject, "RewardVideo");
        fakeAds.rewardVideoCountTimeText = Child(fakeAds.RewardVideo, "CountDown").AddComponent<Text>();
        // The ad panels start hidden, so Look lists a fake ad only once one is shown.
        foreach (var panel in new[] { fakeAds.TopBanner, fakeAds.BottomBanner, fakeAds.Interstitial, fakeAds.RewardVideo })
        {
            panel.SetActive(false);
        }
        Child(root, "CommonUtilsSample").AddComponent<CommonUtilsSample>();

        root.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        // The new object is itself active, but it stays dormant while any ancestor, such as the
        // root, is inactive.
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }
}
