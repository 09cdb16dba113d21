/*
 * Ending screen: logs a finished-game event on start, and offers a return to the menu or a
 * prefilled feedback email.
 */
using UnityEngine;

 public class Winscript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		SendStatistics.send("FinishedGame");	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void goMenu()
	{
		Object.Destroy(GameObject.Find("Music"));
		LoadingScript.LoadNextLevel("Menu");
	}
    void goMail()
    {
		string emailad="contact@studio.example";
		string subj="RC%20Mini%20Racing%20-%20Suggestions";
		string body="";
		
		// The subject is already encoded with %20; the body stays empty.
		string mails_completo="mailto:"+emailad+"?subject="+subj+"&body="+body;
		
        Application.OpenURL(mails_completo);
    }
}
