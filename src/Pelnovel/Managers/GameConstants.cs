/*
 * Holds game-wide static state shared across scenes: the selected level, the mission cap, cash,
 * play flags, preference key names and external page addresses. Because every member is static,
 * values last for the app session without any instance; within this class, only cash is written to
 * PlayerPrefs.
 */
namespace Pelnovel.Managers
{
    using UnityEngine;

    public class GameConstants : MonoBehaviour
    {
        public static int LevelReward;
        /// <summary>
        /// Index into GameLevels.Missions of the level to play; PlayBtnPressed sets it before the
        /// gameplay scene loads.
        /// </summary>
        public static int LEVELNO;

        /// <summary>
        /// The level-selection screen stops advancing the stored level once it reaches this value.
        /// </summary>
        public static int MAX_MISSIONS = 5;

        public static bool isUsingBoost;

        public static float RageVal = 0f;
        public static bool RageMode = false;

        public static bool gamePlayEntered;
        public static bool mainMenuAdShowed;

        public static int currentCash = 1000000;
        /// <summary>
        /// PlayerPrefs key holding the highest unlocked level index.
        /// </summary>
        public static string LevelNoPref = "MaxLevelPref";
        public static string DemoPref = "DemoMission";
        public static string CashPref = "gamecash";
        /// <summary>
        /// The setter writes through to PlayerPrefs. The getter rereads the saved value and falls
        /// back to the cached field, so with nothing saved it returns 1000000.
        /// </summary>
        public static int GAME_CASH {
            set {
                currentCash = value;
                PlayerPrefs.SetInt (CashPref, currentCash);
            }
            get {

                currentCash =  PlayerPrefs.GetInt (CashPref, currentCash);
                return currentCash;
            }

        }
        //Status  things
        public static bool isGameOver = false;
        public static bool isGameStarted = false;
        public static bool startGame = false;
        public static bool Restrating = false;
        public static bool DemoMissionPlaying = false;

        //Social Sites links
        public static string PACKAGE_NAME = "com.example.spasalon";
        public static string RATEUS = "https://play.google.com/store/apps/details?id=com.example.spasalon";
        public static string MOREAPPS = "https://play.google.com/store/apps/developer?id=Example+Studio";
        public static string FACEBOOK = "https://www.facebook.com/profile.php?id=000000000000000";
        public static string GOOGLEPLUS = "https://plus.google.com/u/0/000000000000000000000";
        public static string YOUTUBE = "https://www.youtube.com/channel/EXAMPLE_CHANNEL";
    }
}
