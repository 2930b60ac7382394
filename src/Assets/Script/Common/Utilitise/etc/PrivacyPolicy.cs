/*
 * Opens the privacy policy web page in the default browser when OpenPolicy is called.
 */
using UnityEngine;

public class PrivacyPolicy : MonoBehaviour
{

	public PrivacyPolicy()
	{
		
	}
	
	public void OpenPolicy()
	{
		Application.OpenURL("http://taltatix.example/privacyPolicy");
	}
}
