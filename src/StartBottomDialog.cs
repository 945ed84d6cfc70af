/*
 * Bottom bar on the start screen. Its ascension button opens the promote dialog, its data button
 * opens the mine overview, and its wheel button opens the lottery wheel. The two dialog openings
 * each send an analytics view event.
 */
using UnityEngine;
using UnityEngine.UI;
 
public class StartBottomDialog : MonoBehaviour
{
	public Button sign;
	public Button wheel;
	public Button data;
	public Button map;
	public Button ascension;

	/// <summary>
	/// The sign and map buttons get no listener here.
	/// </summary>
	private void Awake ()
	{
		ascension.onClick.AddListener (ShowPromoteDialog);
		data.onClick.AddListener (ShowMineOverviewDialog);
		wheel.onClick.AddListener (OpenLotteryWheel);
	}

	private void OpenLotteryWheel ()
	{
		Singleton<NativeCallers>.GetInstance ().OpenLotteryWheel ();
	}

	public void ShowPromoteDialog ()
	{
		DialogFactory.Instance.ShowDialog ("PROMOTE_DIALOG");
		UmengManager.SendEvent ("MainPage_DoubleAccelerate_Viewed");
	}

	public void ShowMineOverviewDialog ()
	{
		DialogFactory.Instance.ShowDialog ("MINEOVERVIEW_DIALOG");
		UmengManager.SendEvent ("MainPage_SpeedCompare_Viewed");
	}
}
