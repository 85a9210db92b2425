/*
 * Opens a mailto link prefilled with a feedback subject and a body carrying the device model and
 * OS, both URL-escaped.
 */
using UnityEngine;


public class mMailMessenger : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    public void SendEmail()
    {
        string email = "feedback@studio.example";
		string subject = MyEscapeURL("FEEDBACK/SUGGESTION - Spa Salon Makeover");
		string body = MyEscapeURL("Please Enter your message here\n\n\n\n________\n\nPlease Do Not Modify This\n\nModel: " + SystemInfo.deviceModel + "\n\nOS: " + SystemInfo.operatingSystem + "\n\n________");
		Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);

    }

    private string MyEscapeURL(string url)
	{
		// EscapeURL turns spaces into plus signs, which mail clients may show literally, so they
		// become %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}
}
