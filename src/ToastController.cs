/*
 * One-off toast popup. ShowToast sets the text and scales the popup in with an elastic tween. It
 * then waits displayTime seconds, scales it back down, and destroys the game object when that
 * tween ends.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ToastController : MonoBehaviour
{
	public enum ToastType
	{
		CASH,
		COIN
	}

	/// <summary>
	/// Scale bounds for the animations: the toast opens from 0.7 up to 1 and closes back down to
	/// 0.7.
	/// </summary>
	private Vector3 max = new Vector3 (1f, 1f, 1f);
	private Vector3 min = new Vector3 (0.7f, 0.7f, 0.7f);
	private float showTime = 0;
	public const float startTime = 1.0f;
	public const float endTime = 0.4f;
	private DG.Tweening.Tween startAnimator;
	private DG.Tweening.Tween endAnimator;
	private ToastView view;
	private TextMeshProUGUI text;

	void Awake ()
	{
		view = gameObject.GetComponent<ToastView> ();
		text = view.toastText;
	}

	public void ShowToast (string str, float displayTime)
	{
		text.text = str;
		this.showTime = displayTime;
		Open ();
		StartCoroutine (DoClose ());
	}

	private void Open ()
	{
		// Sets the scale back to min before each open, so the pop-in always starts at 0.7.
		transform.localScale = this.min;
		gameObject.SetActive (true);
		// Each tween is built once with auto-kill turned off. Later calls use Restart instead of
		// building a new tween.
		if (startAnimator == null) {
			startAnimator = transform.DOScale (max, startTime);
			startAnimator.SetEase (Ease.OutElastic);
			startAnimator.SetAutoKill (false);
		} else {
			startAnimator.Restart ();
		}
	}

	/// <summary>
	/// The Close callback on the end tween destroys the whole game object.
	/// </summary>
	private IEnumerator DoClose ()
	{
		yield return new WaitForSeconds (showTime);
		if (endAnimator == null) {
			endAnimator = transform.DOScale (min, endTime);
			endAnimator.OnComplete (Close);
			endAnimator.SetAutoKill (false);
		} else {
			endAnimator.Restart ();
		}
	}

	private void Close ()
	{
		Destroy (gameObject);
	}
}
