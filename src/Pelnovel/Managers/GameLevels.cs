/*
 * Activates the single mission object chosen by GameConstants.LEVELNO and forwards player deaths
 * to it. Awake hides every mission first. In test mode inside the editor, it overrides LEVELNO
 * with CurrentLevel before choosing.
 */
namespace Pelnovel.Managers
{
    using UnityEngine;

    public class GameLevels : MonoBehaviour
    {

        #region Public Members
        public int CurrentLevel;
        public Level[] Missions;
        public bool TestMode;
        #endregion
        #region Private Members
        private Level currentLevel;
        #endregion
        #region Unity CallBacks
        void Awake()
        {

            for ( int i = 0; i < Missions.Length; ++i ) {
                Missions [ i ].gameObject.SetActive ( false );
            }

            if(TestMode)
            {
                if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
                {
                    GameConstants.LEVELNO = CurrentLevel;
                }
            }
            // LEVELNO must be a valid index into Missions here, or indexing throws.
            currentLevel = Missions [ GameConstants.LEVELNO ];
            
            Missions[GameConstants.LEVELNO].gameObject.SetActive(true);
            
        }
        void Start()
        {

        }
        #endregion

        public void PlayerDead(GameObject player)
        {
            Debug.Log("Player Death");
            if (currentLevel != null)
            {
                // Only the active level is told about the death.
                currentLevel.OnDeath();
            }
        }
    }


}
