/*
 * Backs the manager dialog: the dialog type chooses which manager pool and title it uses. Its
 * calls run through that pool and post messenger messages so other components can react. A type of
 * -1 means the elevator pool and -2 the car pool. Any other value is taken as a mine floor number
 * and uses the mine pool. DialogType must be assigned before CurManager, AddManagerCost,
 * CancelEmploy or AddManager is used, because pool stays null until then.
 */
using System;
using System.Collections.Generic;
using BFF;
using UnityEngine;

public class ManagerDialogModel : MonoBehaviour
{
	private int dialogType;
	private String dialogTitle;
	private BaseManagersPool pool;
	private Messenger messenger;
	const string key = "feature";

	/// <summary>
	/// Gets the messenger from the object's context so later posts can use it. CancelEmploy and
	/// AddManager depend on this having run.
	/// </summary>
	void Awake ()
	{
		messenger = gameObject.GetContext ().Get<Messenger> ();
	}

	public int DialogType {
		get{ return dialogType; }
		// Setting the type also swaps the pool and rebuilds the title. For example, a value of 3
		// picks MineManagerPool and puts 3 into the floor title.
		set {
			dialogType = value;
			if (dialogType == -1) {
				pool = ElevatorManagerPool.getInstance ();
				this.dialogTitle = "升降梯主管";
				return;
			}
			if (dialogType == -2) {
				pool = CarManagerPool.getInstance ();
				this.dialogTitle = "仓库主管";
				return;
			}
			pool = MineManagerPool.getInstance ();
			this.dialogTitle = "矿层" + dialogType + "主管";
		}
	}

	public ManagerData CurManager {
		get {
			return pool.FindCurManager (dialogType);
		}
	}

	public String DialogTitle {
		get{ return dialogTitle; }
	}

	public string AddManagerCost {
		get{ return this.pool.EmployManagerCost ().ToString (); }
	}

	public void CancelEmploy ()
	{
		this.pool.CancelEmploy (this.dialogType);
		messenger.Post<int> ("msg.game.fire.manager", this.DialogType);
	}

	public bool RequestAddManager ()
	{
		return TopTitileGameModel.Instance.AddManager (pool.EmployManagerCost ());
	}

	public void AddManager ()
	{

		// Both branches call the same pool.AddManager. Only the message differs: an employ message
		// when the slot was empty before the call, otherwise an add message.
		if (CurManager == null) { //雇佣
			this.pool.AddManager (dialogType);
			messenger.Post<int> ("msg.game.employ.manager", this.dialogType);
		} else { //加速
			this.pool.AddManager (dialogType);
			messenger.Post<int> ("msg.game.add.manager", this.dialogType);
		}
		SendEvent (dialogType);
	}

	/// <summary>
	/// Sends one analytics event with a category: store for -2, elevator for -1, and miner plus the
	/// floor number as text for anything else.
	/// </summary>
	private void SendEvent (int type)
	{
		switch (type) {
			case -2:
				UmengManager.SendEvent ("MainPage_HireSuperManager_Clicked", key, "store");
				break;
			case -1:
				UmengManager.SendEvent ("MainPage_HireSuperManager_Clicked", key, "elevator");
				break;
			default:
				Dictionary<string, string> dict = new Dictionary<string, string> ();
				dict.Add (key, "miner");
				dict.Add ("number", type + "");
				UmengManager.SendEvent ("MainPage_HireSuperManager_Clicked", dict);
				break;
		}
	}

	void Start ()
	{
	}
}
