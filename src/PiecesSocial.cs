using UnityEngine;

/// <summary>
/// Keeps achievement progress in PlayerPrefs and reports it to the platform.
/// </summary>
public class PiecesSocial
{
	static PiecesSocial _instance = null;

	public static PiecesSocial Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new PiecesSocial();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Adds amount to the achievement's progress, or sets it when absolute, and reports the total.
	/// </summary>
	public void UpdateAndReport(string achievementId, double amount, bool absolute)
	{
		float progress = (float)amount + (absolute ? 0f : PlayerPrefs.GetFloat(achievementId, 0f));
		PlayerPrefs.SetFloat(achievementId, progress);
		Social.ReportProgress(achievementId, progress, success =>
		{
			if (!success)
			{
				Debug.Log("Achievement " + achievementId + " at " + progress + " not reported: no player signed in");
			}
		});
	}
}
