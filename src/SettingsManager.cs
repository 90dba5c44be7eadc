/*
 * The reload button downloads localization again and refreshes all labels. The settings button
 * toggles the panel and plays its background tween forward or back, hiding the shop button while
 * the panel is open.
 */
using UnityEngine;
using System.Collections;

public class SettingsManager : MonoBehaviour 
{
	public UIButton reloadBtn;
	public TweenScale SettingsBackground;
	
	public GameObject ShopButton;
	public GameObject SettingsPanel;
	
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

	public void OnReloadBtnClick()
	{
		StartCoroutine(updateLocalization());
	}

	IEnumerator updateLocalization()
	{

		reloadBtn.GetComponentInChildren<UILabel>().text = "Loading...";
		reloadBtn.isEnabled = false;
		// The button stays disabled with a loading label until the download coroutine finishes, so
		// it cannot be clicked again mid-download.
		yield return StartCoroutine(Singleton<GameConfig>.instance.downloadLocalization(10));
		reloadBtn.isEnabled = true;
		reloadBtn.GetComponentInChildren<UILabel>().text = "Reload";
		// The broadcast runs after the download, so labels relocalize with the new text.
		UIRoot.Broadcast("OnLocalize");
	}
	
	public void SettingsButton(){
		if(SettingsPanel.activeSelf== false){
			SettingsBackground.PlayForward();
			this.ShopButton.SetActive(false);
			SettingsPanel.SetActive(true);
		}else{
			SettingsBackground.PlayReverse();
			SettingsPanel.SetActive(false);
			this.ShopButton.SetActive(true);
		}
	}

}
