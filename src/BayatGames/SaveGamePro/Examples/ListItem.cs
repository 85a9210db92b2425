/*
 * Shows a saved file's name and last write time in two text fields, and on Delete removes that
 * save through SaveGame and destroys its own list entry.
 */
using UnityEngine;
using System.IO;
using BayatGames.SaveGamePro;
using UnityEngine.UI;

namespace BayatGames.SaveGamePro.Examples
{
    public class ListItem : MonoBehaviour
    {
        public Text nameText;
        public Text dateText;
        public FileInfo file;

        // Use this for initialization
        void Start()
        {
            nameText.text = file.Name;
            dateText.text = file.LastWriteTime.ToString();
        }

        public void Delete()
        {
            SaveGame.Delete(file.Name);
            Destroy(gameObject);
        }

    }


}
