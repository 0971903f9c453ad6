/*
 * Keeps a hint count in PlayerPrefs under HintCount, defaulting to 5, and shows it on this button.
 * A press spends one hint and shows the tint, or at zero offers a rewarded ad whose completion
 * grants hints.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnShowHint : YaSingleMono<BtnShowHint> {
    private const int defaultCount = 5;

	[SerializeField]
	public Text numText;
	
	[SerializeField]
	public Image videoImg;

	CanvasGroup canvasGroup;

	protected override void Awake(){
		canvasGroup = GetComponent<CanvasGroup> ();
		base.Awake ();
	}
	void Start () {
		Refresh ();
	}
	
	
	public void AddHintCount(int count)
    {
		if (count <= 0) {
			return;
		}
		int allHintCount = PlayerPrefs.GetInt ("HintCount", defaultCount);
		allHintCount += count;
		PlayerPrefs.SetInt ("HintCount", allHintCount);
		Refresh ();
	}

	void Update () {
		// Refresh runs only on frames whose number is a multiple of 29, for example 0, 29 and 58.
		if (Time.frameCount % 29 != 0) {
			return;
		}
		Refresh ();
	}

	public void Refresh()
	{
		int count = PlayerPrefs.GetInt ("HintCount", defaultCount);
		// A count of 3 shows x3 and hides videoImg; zero or less clears the label and enables
		// videoImg instead.
		if (count > 0) {
			numText.text = "x" + count;
			videoImg.enabled = false;
		} else {
			numText.text = "";
			videoImg.enabled = true;
		}
	}
	
	int hint_Count;
	
	void OnRewardCompleteCallback()
	{
		Debug.Log("激励广告关闭 -- ");
		AdsReflection.RemoveRewardCompleteAction(OnRewardCompleteCallback);
		GamingUI.Instance.ShowTint();
		// This sets rather than adds: hint_Count holds the value read in BtnPush, at most 0 on
		// this path, so a count of 0 becomes 2.
		PlayerPrefs.SetInt("HintCount", hint_Count + 2);
	}

	public void BtnPush()
	{
		hint_Count = PlayerPrefs.GetInt ("HintCount", defaultCount);
		if (hint_Count > 0)
		{
			PlayerPrefs.SetInt("HintCount", hint_Count - 1);
			GamingUI.Instance.ShowTint();
		}
		else
		{
			AdsReflection.AddRewardCompleteAction(OnRewardCompleteCallback);
			if (AdsReflection.IsAvailableReward())
			{
				Debug.Log("激励广告开始播放");
				AdsReflection.AnalyticsLogEvent("YOUR_EVENT_TOKEN");
				AdsReflection.ShowReward();
			}
			else
			{
				Debug.Log("激励广告没有准备好");
			}
		}
		Refresh ();
	}

	public void Hide()
	{
		canvasGroup.alpha = 0;
		canvasGroup.blocksRaycasts = false;
	}
	public void Show()
	{
		canvasGroup.alpha = 1;
		canvasGroup.blocksRaycasts = true;
	}
}
