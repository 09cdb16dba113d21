/*
 * Unity component for a controller connection screen. Control checks controller slot 1 and, if it
 * is not connected, calls Connect to search for controllers and show the first name found. Connect
 * sets ZeemoteConfere, and ChamaConnecting reads it to choose between the Connecting coroutine and
 * the TELA_CONTROLES panel. Connecting reads _nameList, so Connect must run first.
 */
using UnityEngine;
using System.Collections;


public class ZeemoteEzGUI : MonoBehaviour
{
    public SpriteText Connection;
    public SpriteText Zeemote;

    private string[] _nameList;
    private int _selectedIdx;
    private int _controllerID;

    public UIPanelManager Manager;

	// Use this for initialization
    void Start()
    {
        ZeemoteInput.SetupPlugin();
    }

    void Control()
    {
        if (!ZeemoteInput.IsConnected(1))
        {
            Connection.Text = "connect";
            _controllerID = 1;
            Connect();
        }
        else
        {
            Connection.Text = "Disconnect";
        }
    }

    void Connect()
    {
        ZeemoteInput.FindAvailableControllers();
        _nameList = ZeemoteInput.GetControllerNameList();
        if (_nameList == null)
        {
            _nameList = new string[1];
            _nameList[0] = "Zeemote Not Found";
            ZeemoteConfere = false;
        }
        else
        {
            ZeemoteConfere = true;
        }
        Zeemote.Text = _nameList[0];
    }

    private bool ZeemoteConfere = false;

    IEnumerator Connecting()
    {
        MainScript.Relativity = false;
        MainScript.Zeemote = true;
        MainScript.DigitalInput = false;
        // Only an index inside the found-name list is passed to the plugin.
        if (_selectedIdx >= 0 && _selectedIdx < _nameList.Length)
        {
            Zeemote.Text = "Connecting...";

            YieldInstruction _ConnectAsync = ZeemoteInput.ConnectControllerAsync(_controllerID, _selectedIdx);
            // A null operation skips the wait and falls through to the failure message.
            if(_ConnectAsync != null)
            {
                yield return _ConnectAsync;

                // An error code of zero counts as a successful connection.
                if (ZeemoteInput.GetError(_controllerID) == 0)
                {
                    Manager.BringIn("TELA_OPTIONS");
                    yield return null;
                    yield break;
                }
            }
            Zeemote.Text = "Unable to connect.\nMake sure your\ncontroller is on";
            // Clearing the flag sends the next ChamaConnecting call to TELA_CONTROLES.
            ZeemoteConfere = false;
        }
    }

    void ChamaConnecting ()
    {
        if (ZeemoteConfere)
        {
            StartCoroutine(Connecting());
        }
        else
        {
            Manager.BringIn("TELA_CONTROLES");           
        }
}

}
