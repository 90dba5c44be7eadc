/*
 * Completes when the digit wheels spell out target, and every wheel change rechecks. Completion
 * shows the target view and removes the wheels' TouchNumber components. The saved Hashtable holds
 * the wheel indices, the focuser's y and the completed flag.
 */
using UnityEngine;
using System.Collections;

public class TelescopePuzzle : PuzzleBase {
	public TouchNumber[] numbers;
	public Sprite targetView;
	public SpriteRenderer view;
	public string target;
	public Transform focuser;
	
	private bool completed = false;

	public override bool IsComplete
	{
		get {
			for (int i = 0; i < numbers.Length; i++) 
			{
				// Compares characters, so target needs at least as many characters as there are
				// wheels.
				if (numbers[i].value != target[i]) return false;
			}
			return true;
		}
	}
	
	void Awake () {
		foreach (var item in numbers) {
			item.OnNumberChange += onNumberChanged;
		}
	}
	
	void onNumberChanged(TouchNumber obj) {
		checkComplete();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public override void init(object data) {
		if(data == null) return;
		Hashtable ht = (Hashtable)data;
		int[] indices = (int[])ht["numbers"];
	
		// A finished puzzle skips restoring the wheels and focuser and goes straight to the
		// completed look.
		if ((bool)ht["completed"]) {
			puzzleComplete();
			return;
		}


		for (int i = 0; i < indices.Length; i++) 
		{
			// Passing false suppresses OnNumberChange, so the restore raises no events and
			// checkComplete runs once at the end.
			numbers[i].setIndex(indices[i], false);
			numbers[i].textMesh.text = numbers[i].value + "";
		}
		
		focuser.transform.position = new Vector3(focuser.transform.position.x, (float)ht["focuser"], focuser.transform.position.z);
		checkComplete();
	}
	
	protected override void puzzleComplete() {
		completed = true;
		view.sprite = targetView;
		for (int i = 0; i < numbers.Length; i++) 
		{
			// Removing the components stops later clicks from changing the digits.
			Destroy(numbers[i].GetComponent<TouchNumber>());
		}
		base.puzzleComplete();
	}
	
	public override object getData() {
		Hashtable ht = new Hashtable();
		
		// There are always six slots and init walks all six, so a save and restore needs exactly
		// six wheels.
		int[] indices = new int[6];
		
		for (int i = 0; i < numbers.Length; i++) 
		{
			indices[i] = numbers[i].index;
		}
		
		ht.Add("numbers", indices);
		ht.Add("focuser", focuser.position.y);
		ht.Add("completed", completed);
		
		return ht;
	}
	
}
