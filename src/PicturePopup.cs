/*
 * Opens a tweened panel showing either a sprite or an instance of a prefab, and closes it by
 * playing the tween in reverse. OnTweenFinish fires popupAction with true after opening and false
 * after closing, when it also hides the container and destroys any prefab instance.
 */
using UnityEngine;

public class PicturePopup : MonoBehaviour {

	public UI2DSprite ui2DSprite;
	public GameObject container;
	public TweenScale panelTween;
	private bool hide;
	public event System.Action<bool> popupAction;
	private Transform content;

	public static PicturePopup current;

	void Awake(){
		// The most recently awakened popup becomes the static current one.
		current=this;
		panelTween.AddOnFinished(OnTweenFinish);
	}

	void Start () {
	
	}

	void Update () {
	
	}

	void OnTweenFinish(){
		if (hide) {
			container.SetActive(false);
			if (content!=null) {
				Destroy(content.gameObject);
			}
		}
		if (popupAction!=null) {
			popupAction(!hide);		
		}
	}

	public void OnClose(){
		hide = true;
		panelTween.PlayReverse ();
	}

	public void show(Sprite sprite){
		container.SetActive (true);
		ui2DSprite.enabled = true;
		ui2DSprite.sprite2D = sprite;
		hide = false;
		panelTween.PlayForward ();
	}

	public void show(Transform prefab){
		container.SetActive (true);
		ui2DSprite.enabled = false;
		var parent = panelTween.gameObject;
		var go = NGUITools.AddChild (parent,prefab.gameObject);
		content=go.transform;
		hide = false;
		panelTween.PlayForward ();
	}
}
