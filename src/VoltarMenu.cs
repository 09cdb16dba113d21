using UnityEngine;

 public class VoltarMenu : MonoBehaviour {
	
	public UIPanelManager panelmanager;

	// Use this for initialization
	void Start () {
	
	}
	
	//esse Apertou o esc nao necessariamente volta pro menu, o escape do Android foi diferente do escape do PC.
	// Update is called once per frame
	void Update () {
	
		// Escape moves one panel back inside the editor; from the editor itself it asks before
		// leaving.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			
			//Se tiver no menu salvar, volta pro editor
			if (panelmanager.CurrentPanel.name == "EDITOR SAVE") {
                panelmanager.BringIn("EDITOR");
			}
			//Se tiver na dica
			else if (panelmanager.CurrentPanel.name == "TIPS") {
				panelmanager.BringIn("EDITOR");
			}
			//Se tiver no panel de save
			else if (panelmanager.CurrentPanel.name == "SAVE") {
				panelmanager.BringIn("EDITOR SAVE");
			}
			//se tiver no panel de Load vai pro editor
			else if (panelmanager.CurrentPanel.name == "LOAD") {
				panelmanager.BringIn("EDITOR");
			}
			//se tiver no editor pede confirmacao para voltar pro menu
			else if (panelmanager.CurrentPanel.name == "EDITOR") {
				confirma();
			}
			//se tiver em referencia volta pro editor
			else if (panelmanager.CurrentPanel.name == "Referencia") {
				panelmanager.BringIn("EDITOR");
			}
			//se tiver na Referencia2 volta pro editor
			else if (panelmanager.CurrentPanel.name == "Referencia2") {
				panelmanager.BringIn("EDITOR");
			}
		}
	}
	
	void backToCommunity()
	{
		LoadingScript.LoadNextLevel("Menu");
	}

	void champion()
	{
		MenuInicial.PainelInicial="TELA_CHAMPIONSHIP";
		LoadingScript.LoadNextLevel("Menu");
	}
	
	void editor()
	{
		LoadingScript.LoadNextLevel("Menu");
	}
	
	void menu()
	{
		MenuInicial.PainelInicial="TELA_MENU";
		LoadingScript.LoadNextLevel("Menu");
	}	
	
	/// <summary>
	/// Only the EDITOR and LOAD panels have a confirmation panel; from any other panel nothing
	/// happens.
	/// </summary>
	void confirma() {
		if (panelmanager.CurrentPanel.name == "EDITOR")
			panelmanager.BringIn("ConfirmaMenu");
		else if (panelmanager.CurrentPanel.name == "LOAD")
			panelmanager.BringIn("ConfirmaLoad");
    }
    void cancel()
    {
        panelmanager.BringIn("EDITOR");

    }
    void cancelLoad()
    {
        panelmanager.BringIn("LOAD");
    }
}
