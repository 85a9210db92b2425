/*
 * Runs the level-selection menu. It reads the saved unlocked-level count from PlayerPrefs, marks
 * each level button as locked or completed, shows the objective for the pressed level and loads
 * that level's scene. A completed rewarded video, handled while the component is enabled, raises
 * the saved count by one and rebuilds the markers. GameConstants.LEVELNO is shared state:
 * PressLevel writes it, and GotoObjectiveScreen and PlayBtnPressed read it. The static next flag
 * lets the caller open level selection directly, skipping the tap panel and main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Pelnovel.Managers
{
    public class LevelSelectionScript : MonoBehaviour
    {
        /// <summary>
        /// CompleteReward indexes this array with lvl_locks' indices, so it needs at least as many
        /// entries as lvl_locks.
        /// </summary>
        public GameObject[] lvl_Buttons;

        public GameObject[] lvl_text;

        /// <summary>
        /// Lock overlay per level; UnLockLevels turns on every entry whose index is above the saved
        /// unlocked count.
        /// </summary>
        public GameObject[] lvl_locks;

        /// <summary>
        /// Completed marker per level; UnLockLevels can also index entry MAX_MISSIONS, so that case
        /// needs MAX_MISSIONS + 1 entries.
        /// </summary>
        public GameObject[] lvl_completed;

        /// <summary>
        /// Highlight per level; PressLevel turns on only the entry whose index equals the pressed
        /// level number.
        /// </summary>
        public GameObject[] selectedAnim;

        public GameObject tapPanel;

        public GameObject MM;

        public GameObject levelSelection;

        public GameObject Loading;

        public GameObject exitPanel;

        public GameObject objectivePanel;

        /// <summary>
        /// Pages of level buttons, with one page shown at a time; currentPairOnScreen is the index
        /// of the visible page.
        /// </summary>
        public GameObject[] levelPairs;

        /// <summary>
        /// Cached copy of the saved unlocked count, refreshed in Start and UnLockLevels; Update
        /// compares it to MAX_MISSIONS.
        /// </summary>
        private int HighestStoryToBeUnlocked;

        /// <summary>
        /// Static, so it keeps its value across a scene load; Start clears it once it has been
        /// acted on.
        /// </summary>
        public static bool next = false;

        public GameObject forwardButton;
        public GameObject backwardButton;

        public Text objectiveText;

        public Text objectiveHeading;

        public GameObject rewardedVideoButton;

        public GameObject lockedPanel;

        public GameObject notAvalible;

        /// <summary>
        /// When true, RemoveAds buys the reserved Android test product instead of the id passed in.
        /// </summary>
        public bool isQAInApp = false;

        public Text offshoreAccount;

        [HideInInspector]
        private int selectedLevel;

        public bool onlyLevelSelection;

        /// <summary>
        /// Starts at 0, so page 0 is treated as the visible page until an arrow button is pressed.
        /// </summary>
        private int currentPairOnScreen;

        private void Start()
        {
            // Defaults to 0 when no progress has been saved yet.
            HighestStoryToBeUnlocked = PlayerPrefs.GetInt(GameConstants.LevelNoPref, 0);

            if (next)
            {
                if (tapPanel != null)
                {
                    tapPanel.SetActive(false);
                }
                if (MM != null)
                {
                    MM.SetActive(false);
                }
                if (levelSelection != null)
                {
                    levelSelection.SetActive(true);
                }

                next = false;
            }


            // Once every mission is unlocked, the reward would have nothing left to unlock, so the
            // button is hidden.
            if(PlayerPrefs.GetInt(GameConstants.LevelNoPref) == GameConstants.MAX_MISSIONS)
            {
                rewardedVideoButton.SetActive(false);
            }
            
        }


        public void RateUs()
        {
            Application.OpenURL("https://play.google.com/store/apps/details?id=" + GameConstants.PACKAGE_NAME + "&hl=en");
        }


        public void SelectLevel(int LevelButtonNo)
        {
        }

        /// <summary>
        /// Stores the chosen level globally before opening the objective screen, because
        /// GotoObjectiveScreen and PlayBtnPressed read that global instead of taking a parameter.
        /// </summary>
        public void PressLevel(int levelNo)
        {
            GameConstants.LEVELNO = levelNo;

            //On Press Animation
            for (int i = 0; i < selectedAnim.Length; i++)
            {
                // Example: levelNo 3 turns on selectedAnim[3] and turns off every other entry.
                if (i == levelNo)
                    selectedAnim[i].SetActive(true);
                else
                    selectedAnim[i].SetActive(false);
            }
            ShowObjective();
        }

        public void ShowObjective()
        {
            GotoObjectiveScreen();
        }

        private void Update()
        {

            // Escape opens the exit panel only while the main menu is showing and the panel is not
            // already open; a scene with onlyLevelSelection set skips this.
            if (!onlyLevelSelection)
                if (Input.GetKeyDown(KeyCode.Escape) && MM.activeSelf && !exitPanel.activeSelf)
                {
                    ExitPanelActive();
                }

            // Runs each frame while the button is hidden and some missions are still locked, and
            // shows the button once placement 2 reports a video ready.
            if (!rewardedVideoButton.activeSelf && GameConstants.MAX_MISSIONS != HighestStoryToBeUnlocked)
            {
                if (ConsoliAds.Instance.IsRewardedVideoAvailable(2))
                {
                    rewardedVideoButton.SetActive(true);
                }
                else
                {
                    rewardedVideoButton.SetActive(false);
                }
            }
        }

        public void MoreAppButtonPress()
        {
            Application.OpenURL("https://play.google.com/store/apps/developer?id=Example+Studio");
        }

        public void BackToMM()
        {
            SceneManager.LoadScene("safeHouse");
        }

        /// <summary>
        /// Removes the handler added in OnEnable, so a disabled menu gets no reward callbacks and
        /// re-enabling does not subscribe it twice.
        /// </summary>
        void OnDisable()
        {
           
            ConsoliAds.onRewardedVideoAdCompletedEvent -= CompleteReward;
        }

        public void ShowRewaredVideo()
        {
            if(ConsoliAds.Instance.IsRewardedVideoAvailable(0))
                ConsoliAds.Instance.ShowRewardedVideo(0);
            else
            {
                notAvalible.SetActive(true);
                ConsoliAds.Instance.ShowRewardedVideo(0);
            }
        }

        /// <summary>
        /// Button visibility is decided from the page index before it moves; with 5 pages, pressing
        /// at page 3 (3 &gt; 2) hides forward because the next page, 4, is the last.
        /// </summary>
        public void ForwardButtonPress()
        {
            if(currentPairOnScreen > levelPairs.Length - 3)
            {
                forwardButton.SetActive(false);
                backwardButton.SetActive(true);
            }
            else
            {
                forwardButton.SetActive(true);
                backwardButton.SetActive(true);
            }

            levelPairs[currentPairOnScreen].SetActive(false);
            currentPairOnScreen++;
            levelPairs[currentPairOnScreen].SetActive(true);
        }

        public void BackwardButtonPress()
        {

            // At page 1 the move lands on page 0, the first, so backward is hidden.
            if(currentPairOnScreen <= 1)
            {
                backwardButton.SetActive(false);
                forwardButton.SetActive(true);
            }
            else
            {
                backwardButton.SetActive(true);
                forwardButton.SetActive(true);
            }

            levelPairs[currentPairOnScreen].SetActive(false);
            currentPairOnScreen--;
            levelPairs[currentPairOnScreen].SetActive(true);
        }

        /// <summary>
        /// Shows an interstitial from placement 2 alongside the exit panel unless ad removal has
        /// been bought.
        /// </summary>
        public void ExitPanelActive()
        {
            exitPanel.SetActive(true);
            MM.SetActive(true);
            if (!InAppConsoli.Instance.isAdPurchased())
            {
                ConsoliAds.Instance.ShowInterstitial(2);
            }
        }

        public void QuitYesPress()
        {
            Application.Quit();
        }

        /// <summary>
        /// Levels 0 to 9 each set their own heading and text; any other value leaves the previous
        /// text in place, and the panels are switched either way.
        /// </summary>
        public void GotoObjectiveScreen()
        {

            //Show Objective
            switch (GameConstants.LEVELNO)
            {
                case 0:
                    objectiveText.text = "One of our agents tracked a bomb maker who currently works with the terrorists. Eliminate him before he can bring any more harm to the humanity.";
                    objectiveHeading.text = "Eliminate The Bomb Maker.";
                    break;
                case 1:

                    objectiveText.text = "I Still remembered Our Training With Her. I Had Never Seen Anyone Shoot This Kind Of Rifle With Such A Precision, That’s The Reason I brought her here.";
                        objectiveHeading.text = "Training In Past";
                    break;

                case 2:

                    objectiveHeading.text = "Clear The Railway Barrier";

                    objectiveText.text = @"1. Take down the terrorists guarding the railway barrier.";
                        

                    break;

                case 3:

                    objectiveHeading.text = "One Of Them Is Killer";

                    objectiveText.text = "Our General is in danger and we've got intel that one of the civlian is undercover enemy. \n Wait for his move and eliminate him.";

                    break;


                case 4:

                    objectiveHeading.text = "Warehouse Attack";
                    objectiveText.text = @"Terrorist have planned an attack and we are going to surpise them by attacking before they do.";

                    break;

                case 5:

                    objectiveHeading.text = "Runner Runner Chicken Dinner";
                    objectiveText.text = @"Your Task is to eliminate targets from the spot and kill the boss running away.";

                    break;


                case 6:
                    objectiveHeading.text  = "HQ Attack";
                    objectiveText.text = @"The boss you killed was leader of the gang and now you have to eliminate his HQ.";

                    break;

                case 7:
                    objectiveHeading.text = "Hidden Sniper";
                    objectiveText.text = @"Terrorist Elite Sniper is in position to kill you, Wait for his fire and detect his position. He is somewhere in building.";
                    break;

                case 8:

                    objectiveHeading.text = "Stealth Killer";
                    objectiveText.text = @"Terrorist have no where to go. They are now ready to kill anyone they see out on roads. Eliminate them all with stealth.";
                    break;

                case 9:

                    objectiveHeading.text = "Save The City";
                    objectiveText.text = @"The City Atlantas is in danger. As a last resort they planted bomb in plane and they will drop on the city. Shoot it before it drops.";
                    break;

                default:
                    break;
            }
            objectivePanel.SetActive(true);
            levelSelection.SetActive(false);
        }



        /// <summary>
        /// Loading is shown first so it stays visible during the async load; levels 1 and 2 load
        /// "shootingrange" and every other level loads "gameplay".
        /// </summary>
        public void PlayBtnPressed()
        {
            Loading.SetActive(true);
            if(GameConstants.LEVELNO == 1 || GameConstants.LEVELNO == 2)
            {
                SceneManager.LoadSceneAsync("shootingrange");
            }
            else
            {
                SceneManager.LoadSceneAsync("gameplay");
            }
        }

        /// <summary>
        /// All locks are cleared first, because UnLockLevels only turns the locked ones on and
        /// never turns any off.
        /// </summary>
        void OnEnable()
        {
            for (int i = 0; i < lvl_locks.Length; i++)
            {
                lvl_locks[i].SetActive(false);
            }

            Loading.SetActive(false);
            UnLockLevels();

            ConsoliAds.onRewardedVideoAdCompletedEvent += CompleteReward;
            
        }

        /// <summary>
        /// Raises the saved count by one, capped at MAX_MISSIONS (a saved 3 becomes 4), then resets
        /// the locks and buttons, closes the lock, unavailable and loading panels and rebuilds the
        /// markers.
        /// </summary>
        public void CompleteReward()
        {
            if (PlayerPrefs.GetInt(GameConstants.LevelNoPref) < GameConstants.MAX_MISSIONS)
            {
                PlayerPrefs.SetInt(GameConstants.LevelNoPref, PlayerPrefs.GetInt(GameConstants.LevelNoPref) + 1);
                PlayerPrefs.Save();
            }

            for (int i = 0; i < lvl_locks.Length; i++)
            {
                lvl_locks[i].SetActive(false);
                lvl_Buttons[i].SetActive(true);

            }

            levelSelection.SetActive(true);
            lockedPanel.SetActive(false);
            notAvalible.SetActive(false);
            Loading.SetActive(false);
            UnLockLevels();
        }

        /// <summary>
        /// The product id comes from the caller, such as a UI button event.
        /// </summary>
        public void RemoveAds(string id)
        {
            if (isQAInApp)
            {
                IAPPlugin.BuyProduct("android.test.purchased");
            }
            else
            {
                IAPPlugin.BuyProduct(id);
            }
        }

        public void Restore()
        {

            IAPPlugin.RestorePurchases();
        }
        /// <summary>
        /// Example: a saved count of 2 with 10 locks turns on lvl_locks 3 to 9 and completed
        /// markers 0 and 1; levels 0 to 2 stay playable.
        /// </summary>
        void UnLockLevels()
        {

            HighestStoryToBeUnlocked = PlayerPrefs.GetInt(
                GameConstants.LevelNoPref, 0
               );
            // Writing the value back creates the key with 0 when it was missing.
            PlayerPrefs.SetInt(GameConstants.LevelNoPref, HighestStoryToBeUnlocked);



            for (int i = HighestStoryToBeUnlocked+1; i < lvl_locks.Length; i++)
            {
                lvl_locks[i].SetActive(true);

            }

            for (int i = 0; i < HighestStoryToBeUnlocked; i++)
            {
                // An empty completed array skips the markers instead of indexing it.
                if(lvl_completed.Length!=0)
                    lvl_completed[i].SetActive(true);
            }

            // A separate "finalCompleted" key must equal MAX_MISSIONS before the extra marker at
            // that index is shown.
            if (PlayerPrefs.GetInt("finalCompleted") == GameConstants.MAX_MISSIONS)

            {

                lvl_completed[GameConstants.MAX_MISSIONS].SetActive(true);

            }
        }

  

        /// <summary>
        /// On the first press ever, no "InstantLevel" key exists yet, so the key is saved and the
        /// level held in LEVELNO starts at once. Every later press activates nextPoint instead and
        /// shows interstitial placement 0 unless ad removal was bought.
        /// </summary>
        public void MainMenuPlayPress(GameObject nextPoint)
        {
            if (!PlayerPrefs.HasKey("InstantLevel"))
            {
                PlayerPrefs.SetInt("InstantLevel", 1);
                PlayerPrefs.Save();
                PlayBtnPressed();
                MM.SetActive(false);
            }
            else
            {
                nextPoint.SetActive(true);

                if (!InAppConsoli.Instance.isAdPurchased())
                {
                    ConsoliAds.Instance.ShowInterstitial(0);
                }
            }
        }
    }
}
