/*
 * Runs the level-select menu: it keeps the current level and the highest unlocked one, saving the
 * unlock in PlayerPrefs, and fades the menu canvas out to start a level through GamingUI or back
 * in to show the menu. stoped gates starts, and fading blocks a new fade while one runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MIVOBEX.Grids;

public class MenuController : YaSingleMono<MenuController>
{
    [HideInInspector]
    private int levelCount = 47;
    [HideInInspector]
    public int curLevelIndex = 1;
    private const int defaultUnlockLevel = 1;
    public GameObject gamingPivot;
    public CanvasGroup canvasGroup;
    public MenuGridAdapter menuGridAdapter;
    [HideInInspector]
    public int unlockLevelIndex;
    public bool stoped = true;
    int groupCount;

    bool fading;

    protected override void Awake()
    {
        Application.targetFrameRate = 60;
        base.Awake();

        // Both values start from the saved unlock; the current one wraps into 1..levelCount, so a
        // saved 48 becomes 1 and 0 becomes 47.
        curLevelIndex = PlayerPrefs.GetInt("UnlockLevel", defaultUnlockLevel);
        unlockLevelIndex = PlayerPrefs.GetInt("UnlockLevel", defaultUnlockLevel);
        if (curLevelIndex > levelCount)
        {
            curLevelIndex = 1;
        }
        if (curLevelIndex <= 0)
        {
            curLevelIndex = levelCount;
        }
    }

    void Start()
    {
        menuGridAdapter.SetUpMenu(levelCount);
        groupCount = menuGridAdapter.Content.GetChild(0).childCount;
    }

    public void SetToNextLevel()
    {
        curLevelIndex ++;
        if (curLevelIndex > levelCount)
        {
            curLevelIndex = 1;
        }
        if (curLevelIndex <= 0)
        {
            curLevelIndex = levelCount;
        }
        // Only a higher level raises and saves the unlock, so replaying earlier levels keeps
        // progress.
        if (unlockLevelIndex < curLevelIndex)
        {
            unlockLevelIndex = curLevelIndex;
            PlayerPrefs.SetInt("UnlockLevel", unlockLevelIndex);
        }

        menuGridAdapter.Refresh(false, false);
    }

    public IEnumerator PushOther()
    {
        yield return null;
        stoped = false;
    }

    public void MenuStartLevel(int startIndex)
    {
        // While stoped is set, a press only clears it and starts nothing; PushOther also clears
        // it, a frame after a pointer press.
        if (stoped)
        {
            stoped = false;
            return;
        }

        if (fading) return;
        gamingPivot.SetActive(true);
        curLevelIndex = startIndex;
        fading = true;
        canvasGroup.DOFade(0, 0.3f).OnComplete(()=> 
        {
            canvasGroup.blocksRaycasts = false;
            fading = false;
        });
        GamingUI.Instance.StartLevel(curLevelIndex);
    }

    public void ShowMenu()
    {
        if (fading) return;
        gamingPivot.SetActive(false);
        // Scrolls to the group holding the current level: with 4 cells per group, level 5 gives
        // (5-1)/4 = group 1.
        menuGridAdapter.ScrollToGroup((curLevelIndex - 1) / groupCount, 0.2f, 0);
        fading = true;
        canvasGroup.blocksRaycasts = true;
        canvasGroup.DOFade(1, 0.3f).OnComplete(() =>
        {
            fading = false;
        });
    }
}
