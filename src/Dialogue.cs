using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EzySlice;
using DG.Tweening;

#if UNITY_EDITOR
using UnityEditor;
#endif


public class Dialogue : MonoBehaviour
{
    public static Dialogue DLG;

    public string curDlg;
    public Text dlgTxt;

    //Sound for typing
    private AudioSource source;

    public void Awake()
    {
       if(DLG == null)
        {
            DLG = this;
        }
    }

    public void UpdateDlg()
    {
        StopAllCoroutines();
        StartCoroutine(WriteDlg(curDlg));
    }

    public void UpdateDlg(string newDlg)
    {
        curDlg = string.Empty;
        curDlg = newDlg;

        StopAllCoroutines();

        StartCoroutine(WriteDlg(curDlg));
    }

    IEnumerator WriteDlg(string dlg)
    {
        dlgTxt.text = string.Empty;

        for (int i = 0; i < dlg.Length; i++)
        {
            dlgTxt.text += dlg[i];

            yield return new WaitForSeconds(0.05f);
        }
    }
}
