/*
 * A vending machine puzzle. Coins dropped on the triggers raise the balance, and letter buttons a
 * to i choose a two-letter code. When the code matches the one from external data and the balance
 * covers the cost, the item is given once. Remove clears the last letter, and back returns the
 * balance as coins. getData saves the balance and init restores it.
 */
using UnityEngine;
using System.Collections;

public class WendingMachine : PuzzleBase , PuzzleButtonListener {
	public ApplyTrigger[] coinDrag;
	public AddToInventoryLogic addToLogic;

	public TextMesh balanceTxt;
	public TextMesh choiceTxt;

	int balance = 0;

	bool itemGiven = false;
	string itemToGive;
	int cost;

	Utils.Pair<int,int> choice = new Utils.Pair<int,int>(-1,-1);
	Utils.Pair<int,int> code = new Utils.Pair<int,int> (-1,-1);

	string[] btns = new string[]{"a","b","c","d","e","f","g","h","i" };

	void PuzzleButtonListener.OnButtonClick (PuzzleButton2 btn)
	{
		int btnIndex = System.Array.IndexOf(btns,btn.name);
		// Letters are accepted only while the second slot is empty; after a full pair, only remove
		// or a purchase clears it.
		if(btnIndex!=-1 && choice.Value==-1)
		{
			if(choice.Key ==-1)
				choice.Key = btnIndex;
			else if(choice.Value==-1)
			{
				choice.Value = btnIndex;
				if(choice.Key == code.Key && choice.Value == code.Value)
				{
					if(cost <= balance && !itemGiven)
						StartCoroutine(doPurchase());
				}
			}
			choiceTxt.text = (choice.Key != -1 ? btns[choice.Key].ToUpper() : string.Empty) + (choice.Value != -1 ? btns[choice.Value].ToUpper() : string.Empty);
		}
		else if(btn.name == "remove")
		{
			if(choice.Value !=-1)
				choice.Value = -1;
			else if(choice.Key!=-1)
				choice.Key= -1;	
			choiceTxt.text = (choice.Key != -1 ? btns[choice.Key].ToUpper() : string.Empty) + (choice.Value != -1 ? btns[choice.Value].ToUpper() : string.Empty);
		}
		else if(btn.name == "back")
		{
			for(int i=0;i<balance;i++)
				Singleton<Inventory>.instance.addToInventory("coin");
			changeBalance(-balance);
		}
	}

	// Use this for initialization
	void Start () 
	{
		foreach(ApplyTrigger trigger in coinDrag)
		{
			trigger.OnApply += CoinDrag;
		}

		itemToGive = showPuzzle.externalData.GetItem<string>("itemToGive");
		cost = showPuzzle.externalData.GetItem<int>("cost");
		string cod = showPuzzle.externalData.GetItem<string> ("code");
		// The code is stored as two comma-separated button indices, so "2,5" means C then F.
		code.Key = int.Parse(cod.Split(',')[0]);
		code.Value = int.Parse(cod.Split(',')[1]);

			
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	void CoinDrag (InteractiveObjectLogic obj)
	{
		if(obj.interactWith=="coin")
			changeBalance(1);
		else if(obj.interactWith =="coinmetal")
		{
			InventoryItemValues coinMetal =Singleton<Inventory>.instance.getItemById("coinmetal").GetComponent<InventoryItemValues>();
			// A metal coin adds to the balance only when its weight value is 8.
			if(coinMetal.getValue<int>("weight") == 8){
				Singleton<Inventory>.instance.ItemUsed("coinmetal",ItemUsedType.Interact,true);
				changeBalance(1);
			}
		}
	}

	void changeBalance(int b)
	{
		balance += b;
		balanceTxt.text = balance + " $";
	}

	IEnumerator doPurchase()
	{
		Singleton<Inventory>.instance.addToInventory(itemToGive);
		itemGiven = true;
		checkComplete();
		yield return new WaitForSeconds(.5f);
		// The item is given and completion checked first; the cost is deducted after half a
		// second.
		changeBalance(-cost);
		choiceTxt.text = string.Empty;
		choice =new Utils.Pair<int, int>(-1,-1);
	}

	public override void init (object data)
	{
		if(data == null) return;
		// Balance starts at 0, so adding the saved value restores it.
		changeBalance((int)data);
	}
	
	public override object getData ()
	{
		return balance;
	}

	public override bool IsComplete
	{
		get {
			return itemGiven;
		}
	}
}
