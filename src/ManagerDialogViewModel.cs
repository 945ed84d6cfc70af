/*
 * Links the manager dialog's view to its ManagerDialogModel. It wires the assign and cancel
 * buttons and keeps the current-manager panel and cost text in step with the model. It subscribes
 * to guide messages with a lifetime bound to the game object. It also subscribes to employ
 * messages through disposables, which it releases in OnDestroy.
 */
using BFF;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ManagerDialogViewModel : AbstractViewModel
{
	private ManagerDialogModel model;
	private ManagerDialogView view;
	List<IDisposable> subscribeLists = new List<IDisposable> ();

	/// <summary>
	/// Runs before OnStart. It fetches the model and passes this context down to the ListView
	/// child, which must be named ListView.
	/// </summary>
	protected override void Setup ()
	{
		messenger.Subscribe ("msg.hide.guideto", HideGuidTo, 0, gameObject);
		messenger.Subscribe ("msg.show.guideto", ShowGuidTo, 0, gameObject);
		model = gameObject.GetComponent<ManagerDialogModel> ();
		//找到ListView并将上下文设置给它。
		GameObject listView = transform.Find ("ListView").gameObject;
		listView.SetContext (context);
	}

	/// <summary>
	/// The view is fetched here and not in Setup, so every method that touches view depends on
	/// OnStart having run.
	/// </summary>
	protected override void OnStart ()
	{
		view = gameObject.GetComponent<ManagerDialogView> ();
		view.cancelBtn.onClick.AddListener (CancelEmploy);
		view.assignBtn.onClick.AddListener (RequestAddManager);
		InitView ();
	}

	/// <summary>
	/// A manager is added only when model.RequestAddManager returns true. The guide is then
	/// cancelled for this dialog's type before the add.
	/// </summary>
	private void RequestAddManager ()
	{
		if (model.RequestAddManager ()) {
			messenger.Post ("msg.guid.cancel.guideto", model.DialogType);
			AddManager ();
		}
	}

	private void CancelEmploy ()
	{
		model.CancelEmploy ();
		UpDateCurManager ();
	}

	/// <summary>
	/// Reloads the cost text after adding, since it is read from the pool again.
	/// </summary>
	private void AddManager ()
	{
		model.AddManager ();
		UpdateCostText ();
	}

	/// <summary>
	/// Order matters: the init message is posted before the text fields are filled from the model.
	/// </summary>
	private void InitView ()
	{
		InitListView ();
		view.title.text = model.DialogTitle;
		UpdateCostText ();
		UpDateCurManager ();
	}

	private void UpdateCostText ()
	{
		view.assignCost.text = model.AddManagerCost;
		view.assignCost.GetComponent<ContentSizeFitter> ().SetLayoutHorizontal ();
	}

	/// <summary>
	/// Posts the dialog type so list components can set themselves up. The employ subscription is
	/// stored so OnDestroy can dispose of it.
	/// </summary>
	private void InitListView ()
	{
		messenger.Post<int> ("msg.game.init.manager.dialog", model.DialogType);
		var disposable = messenger.Subscribe<int> ("msg.game.employ.manager", EmployManager);
		subscribeLists.Add (disposable);
	}

	/// <summary>
	/// Employ messages carry the dialog type, so this panel refreshes only when the type matches
	/// its own.
	/// </summary>
	private void EmployManager (int type)
	{
		if (model.DialogType == type) {
			UpDateCurManager ();
		}
	}

	/// <summary>
	/// The recycle button is always hidden. The panel is shown only while the pool reports a
	/// manager for this type. Its sprite comes from the imageId index, and its level colour comes
	/// from an HTML colour string.
	/// </summary>
	private void UpDateCurManager ()
	{
		view.recycleBtn.gameObject.SetActive (false);
		if (model.CurManager == null) {
			view.curManagerContent.SetActive (false);
			return;
		}
		view.curManagerContent.SetActive (true);
		view.curPhoto.sprite = view.sprites [model.CurManager.imageId];
		view.curName.text = model.CurManager.name;
		view.curLevel.text = model.CurManager.level;
		Color color;
		ColorUtility.TryParseHtmlString (model.CurManager.getLevelColor (), out color);
		view.curLevel.color = color;
		view.curDescription.text = model.CurManager.description;
	}

	private void ShowGuidTo ()
	{
	}

	private void HideGuidTo ()
	{
		// The hide-guide message is forwarded only while the stored novice-complete flag is false.
		if (!PlayerPrefsUtil.GetBool ("msg.game.novice.complete")) {
			messenger.Post ("msg.guid.hide.guideto", model.DialogType);
		}
	}

	/// <summary>
	/// Releases only the subscriptions kept in subscribeLists. The Setup subscriptions are tied to
	/// gameObject instead.
	/// </summary>
	void OnDestroy ()
	{
		for (int i = 0; i < subscribeLists.Count; i++) {
			subscribeLists [i].Dispose ();
		}
	}
}
