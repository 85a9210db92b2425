/*
 * Handles the main-menu buttons. Most handlers first play the AudioSource on the root object, then
 * quit, close the exit dialog or open the more-apps URL, while the combo-settings button loads the
 * "ComboSelection" scene. Escape opens the exit dialog unless the combo tutorial is on screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Pelnovel.Managers
{
    public class MainMenuScript : MonoBehaviour
    {

        public GameObject ExitBG;

        public GameObject LevelSelection;

        public GameObject ComboTut;


        private void Start()
        {
            
        }

        /// <summary>
        /// Each time the menu is enabled, it starts with the exit dialog and level selection
        /// hidden.
        /// </summary>
        private void OnEnable()
        {
            ExitBG.SetActive(false);
            LevelSelection.SetActive(false);
        }


        public void Yes_Exit_Button()
        {


            transform.root.gameObject.GetComponent<AudioSource>().Play();
            Application.Quit();

        }

        public void ComboSettingBtnPress()
        {
            SceneManager.LoadScene("ComboSelection");
        }

        public void No_Exit_Button()
        {

            transform.root.gameObject.GetComponent<AudioSource>().Play();
            ExitBG.SetActive(false);

        }

        public void MoreApps()
        {
            transform.root.gameObject.GetComponent<AudioSource>().Play();
            Application.OpenURL(GameConstants.MOREAPPS);

        }

        public void Play()
        {
            transform.root.gameObject.GetComponent<AudioSource>().Play();
        }


        void Update()
        {
            // Uses key release, and ignores Escape while the combo tutorial is active so the
            // dialog does not open over it.
            if (Input.GetKeyUp(KeyCode.Escape) && (!ComboTut.activeSelf))

                ExitBG.SetActive(true);

        }



    }
}
