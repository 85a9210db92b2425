/*
 * Opens a web address when a link inside the TextPic text on the same GameObject is clicked. The
 * click handler is subscribed while the component is enabled. Each clicked link name is looked up
 * in the inspector-filled name/URL list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class HrefManager : MonoBehaviour
{
    public List<HyperLinkDetails> hyperLinkDetails = new List<HyperLinkDetails>();

    void OnEnable()
    {
        // The TextPic must be on this same GameObject; OnDisable removes the same listener so it
        // is not added twice.
        gameObject.GetComponent<TextPic>().onHrefClick.AddListener(OnHrefClick);
    }

    void OnDisable()
    {
        gameObject.GetComponent<TextPic>().onHrefClick.RemoveListener(OnHrefClick);
    }

    void OnHrefClick(string hrefName)
    {
        Debug.Log("Click on the " + hrefName);

        // Linear search where the first entry with a matching name wins; an unknown name does
        // nothing beyond the log.
        for (int i = 0; i < hyperLinkDetails.Count; i++)
        {
            if (hyperLinkDetails[i].hyperlinkName == hrefName)
            {
                Application.OpenURL(hyperLinkDetails[i].hyperlinkURL);
                break;
            }
        }
    }
}

[System.Serializable]
public class HyperLinkDetails
{
    public string hyperlinkName;
    public string hyperlinkURL;
}
