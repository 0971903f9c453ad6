using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The level screen: lists the levels, starts one, forwards hints and shows the win panel.
/// </summary>
public class GamingUI : YaSingleMono<GamingUI>
{
    public LDRcontroller ldrController;
    public GameObject winPanel;
    /// <summary>
    /// Names of the TextAssets in Resources "LDR", in name order; index 0 is level 1.
    /// </summary>
    [HideInInspector]
    public List<string> allLdrLevels;

    protected override void Awake()
    {
        base.Awake();
        allLdrLevels = Resources.LoadAll<TextAsset>("LDR").Select(level => level.name).ToList();
    }

    /// <summary>
    /// levelIndex is 1-based.
    /// </summary>
    public void StartLevel(int levelIndex)
    {
        winPanel.SetActive(false);
        BtnShowHint.Instance.Show();
        ldrController.StartGame(Resources.Load<TextAsset>("LDR/" + allLdrLevels[levelIndex - 1]).text);
    }

    public void ShowTint()
    {
        ldrController.ShowTint();
    }

    /// <summary>
    /// No piece is left for a hint, so the hint button hides with the preview. The win panel's
    /// button calls MenuController.ShowMenu.
    /// </summary>
    public void GameWin(bool flag)
    {
        NextFind.Instance.Hide();
        BtnShowHint.Instance.Hide();
        SoundController.Instance.PlayWinSound();
        MenuController.Instance.SetToNextLevel();
        winPanel.SetActive(true);
    }
}
