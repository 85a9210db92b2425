/*
 * Keeps lock state for blush, lipstick and eye shade colours, saves it with SaveGamePro, and hides
 * a colour's lock button once it is unlocked. Start collects the lock buttons under each root,
 * loads the saved state, then hides the buttons of unlocked colours. To unlock, a button calls
 * SetlockButtonRef and SetRewardType, then ShowRewaredVideo plays an ad. The completion event then
 * unlocks the entry named like that button and saves. The button's GameObject name is the key that
 * links a LockedItem to its button.
 */
using System;
using Pelnovel;
using Pelnovel.Managers;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

[Serializable]
public class LockedItem
{
	/// <summary>
	/// Must equal the lock button's GameObject name exactly.
	/// </summary>
	public string lockedColors;
	public bool isLocked = true;

}
[Serializable]
public class BlushOnLockItems
{
	public LockedItem[] lockedColors;

}

[Serializable]
public class LipstickLockItems
{
	public LockedItem[] lockedColors;

}

[Serializable]
public class EyeShadeLockItems
{
	public LockedItem[] lockedColors;

}
public class mItemsLockHandler : MonoBehaviour
{
	public BlushOnLockItems  blushOnLockItems;
	public LipstickLockItems lipstickLockItems;
	public EyeShadeLockItems eyeShadeLockItems;

	public GameObject eyeShadeLockRoot;
	public GameObject blushOnLockRoot;
	public GameObject lipstickLockRoot;
	

	public GameObject rewardedVideoNotAvaliblePanel;
	public GameObject rewardedVideoPanel;
	
	public GameObject[] lipstickLockButtons;
	public GameObject[] eyeshadeLockButtons;
	public GameObject[] blushOnLockButtons;
	private Button buttonRef;

	public string currentToolToUnlockName = string.Empty;
	
	public void SetCurrentToolToUnlockName(string currentToolName) { currentToolToUnlockName = currentToolName; }

	// Use this for initialization
	void Start ()
	{
		if (eyeShadeLockRoot != null)
		{
			Button[] eyeButtons = eyeShadeLockRoot.transform.GetComponentsInChildren<Button>();
			// Replaces any inspector-assigned array. Without the includeInactive argument, buttons
			// that are already inactive are not collected, and a Button on the root itself would
			// be included.
			eyeshadeLockButtons = new GameObject[eyeButtons.Length];
		
			for (int i = 0; i < eyeButtons.Length; i++)
			{
				eyeshadeLockButtons[i] = eyeButtons[i].gameObject;
				
			}
		}

		if (lipstickLockRoot != null)
		{
			Button[] lipstickButtons = lipstickLockRoot.transform.GetComponentsInChildren<Button>();
			lipstickLockButtons = new GameObject[lipstickButtons.Length];
		
			for (int i = 0; i < lipstickButtons.Length; i++)
			{
				lipstickLockButtons[i] = lipstickButtons[i].gameObject;
				
			}
		}
		
		if (blushOnLockRoot != null)
		{
			Button[] blushOnButtons = blushOnLockRoot.transform.GetComponentsInChildren<Button>();
			blushOnLockButtons = new GameObject[blushOnButtons.Length];
		
			for (int i = 0; i < blushOnButtons.Length; i++)
			{
				blushOnLockButtons[i] = blushOnButtons[i].gameObject;
				
			}
		}

			// Loading must come before the three refreshes, so saved unlocks are applied to the
			// buttons.
			LoadSaveGame();
			UnlockBlushOnColors();
			UnlockLipstickColors();
			UnlockEyeShadeColors();
		
	}

	public void SaveGameState()
	{
		// These keys must match the ones read in LoadSaveGame.
		BayatGames.SaveGamePro.SaveGame.Save<BlushOnLockItems>("blushItemsSave", blushOnLockItems);
		BayatGames.SaveGamePro.SaveGame.Save<LipstickLockItems>("lipstickLockItems", lipstickLockItems);
		BayatGames.SaveGamePro.SaveGame.Save<EyeShadeLockItems>("eyeShadeLockItems", eyeShadeLockItems);
	}
	
	public void LoadSaveGame()
	{
		// The current inspector data is passed as the default value, used when nothing is stored
		// under the key.
		blushOnLockItems = BayatGames.SaveGamePro.SaveGame.Load<BlushOnLockItems>("blushItemsSave", blushOnLockItems);
		lipstickLockItems = BayatGames.SaveGamePro.SaveGame.Load<LipstickLockItems>("lipstickLockItems", lipstickLockItems);
		eyeShadeLockItems = BayatGames.SaveGamePro.SaveGame.Load<EyeShadeLockItems>("eyeShadeLockItems", eyeShadeLockItems);
	}

	private void OnDisable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent -= ShowRewardedVideoComplete;
	}
	private void OnEnable()
	{
		ConsoliAds.onRewardedVideoAdCompletedEvent += ShowRewardedVideoComplete;
	}
	
	
	void ShowRewardedVideoComplete()
	{
		Debug.Log("ShowRewardedVideoComplete()...");

		if (AdsManager.Instance)
		{
			
			// Needs buttonRef from SetlockButtonRef. For a reward type not listed here nothing
			// unlocks, but analytics, panel closing and saving still run.
			switch (AdsManager.Instance.rewardType)
			{
				
				case RewardType.UnlockBlushOn:
					UnlockBlushOn(buttonRef.name);
					break;
				
				case RewardType.UnlockLipStick:
					UnlockLipstick(buttonRef.name);
					break;
				
				case RewardType.UnLockEyeShade:
					UnlockEyeShade(buttonRef.name);
					break;		
			}
		}

		// With currentToolToUnlockName "Lipstick", the ID is
		// "RewardedVideo:Makeup_Gameplay_Screen:Lipstick_VideoCompleted".
		string eventID = string.Concat("RewardedVideo:Makeup_Gameplay_Screen:",(currentToolToUnlockName),"_VideoCompleted");
		mAnalyticsManager.instance.FireGameDesignEvent(eventID);
		
		rewardedVideoNotAvaliblePanel.SetActive(false);
		rewardedVideoPanel.SetActive(false);
		SaveGameState();
		if (AdsManager.Instance) AdsManager.Instance.LoadRewardedVideo(6);
	}

	/// <summary>
	/// Marks only the first entry with that name. An unknown name changes nothing, though the
	/// refresh still runs.
	/// </summary>
	public void UnlockLipstick(string colorName)
	{
		foreach (var color in lipstickLockItems.lockedColors)
		{
			if (color.lockedColors == colorName)
			{
				color.isLocked = false;
				break;
			}
		}

		UnlockLipstickColors();
	}
	
	public void UnlockBlushOn(string colorName)
	{
		foreach (var color in blushOnLockItems.lockedColors)
		{
			if (color.lockedColors == colorName)
			{
				color.isLocked = false;
				break;
			}
		}

		UnlockBlushOnColors();
	}
	
	public void UnlockEyeShade(string colorName)
	{
		foreach (var color in eyeShadeLockItems.lockedColors)
		{
			if (color.lockedColors == colorName)
			{
				color.isLocked = false;
				break;
			}
		}

		UnlockEyeShadeColors();
	}

	/// <summary>
	/// Stored here so the completion handler knows which colour to unlock once the ad finishes.
	/// </summary>
	public void SetlockButtonRef(Button button)
	{
		buttonRef = button;
		rewardedVideoPanel.SetActive(true);		
	}

	/// <summary>
	/// Accepts only "BlushOn", "LipStick" and "EyeShade". Any other string leaves the previous
	/// reward type in place.
	/// </summary>
	public void SetRewardType(string rewardType)
	{
		switch (rewardType)
		{
			case "BlushOn":

				if (AdsManager.Instance)
				{
					AdsManager.Instance.rewardType = RewardType.UnlockBlushOn;
				}
				
				break;
			case "LipStick":

				if (AdsManager.Instance)
				{
					AdsManager.Instance.rewardType = RewardType.UnlockLipStick;
				}
				break;
			
			case "EyeShade":
				
				if (AdsManager.Instance)
				{
					AdsManager.Instance.rewardType = RewardType.UnLockEyeShade;
				}
				
				break;
		}

		if (AdsManager.Instance) Debug.Log("Reward type is : " + AdsManager.Instance.rewardType);
	}
	
	
	/// <summary>
	/// In the editor, completion runs at once. On devices the unlock waits for the completion
	/// event. Both analytics events fire whether or not a video was available, using the name set
	/// by SetCurrentToolToUnlockName.
	/// </summary>
	public void ShowRewaredVideo()
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			Debug.Log("ShowRewaredVideo()...");
			ShowRewardedVideoComplete();
		}
		else
		{
			if (ConsoliAds.Instance.IsRewardedVideoAvailable (6))
			{
				ConsoliAds.Instance.ShowRewardedVideo (6);
			}
			else
			{
				ConsoliAds.Instance.ShowRewardedVideo (0);
				// Swaps the offer panel for the not-available panel.
				rewardedVideoNotAvaliblePanel.SetActive(true);
				rewardedVideoPanel.SetActive(false);
			}
		}

		string eventID = string.Concat("UI_Navigation:Makeup_Gameplay_Screen:",(currentToolToUnlockName),"_LockedBtnClick");
		mAnalyticsManager.instance.FireGameDesignEvent(eventID);
		
		eventID = string.Concat("RewardedVideo:Makeup_Gameplay_Screen:",(currentToolToUnlockName),"_VideoShown");
		mAnalyticsManager.instance.FireGameDesignEvent(eventID);

		if (AdsManager.Instance) AdsManager.Instance.LoadRewardedVideo(6);
	}
	/// <summary>
	/// For each unlocked entry, it hides the first button with the same name. It only ever hides
	/// buttons, so marking an entry locked again does not bring its button back.
	/// </summary>
	public void UnlockLipstickColors()
	{
		foreach (var color in lipstickLockItems.lockedColors)
		{
			if (color.isLocked == false)
			{
				foreach (var button in lipstickLockButtons)
				{
					if (color.lockedColors == button.name)
					{						
						button.SetActive(false);
						break;
					}
				}				
			}			
		}
	}
	
	public void UnlockEyeShadeColors()
	{
		foreach (var color in eyeShadeLockItems.lockedColors)
		{
			if (color.isLocked == false)
			{
				foreach (var button in eyeshadeLockButtons)
				{
					if (color.lockedColors == button.name)
					{
						button.gameObject.SetActive(false);
						break;
					}
				}				
			}			
		}
	}
	
	public void UnlockBlushOnColors()
	{
		foreach (var color in blushOnLockItems.lockedColors)
		{
			if (color.isLocked == false)
			{
				foreach (var button in blushOnLockButtons)
				{
					if (color.lockedColors == button.name)
					{
						button.gameObject.SetActive(false);
						break;
					}
				}				
			}			
		}
	}
}
