/*
 * View model for the mine overview, whose setup and start hooks do nothing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

internal class MineOverviewViewModel : AbstractViewModel
{
	protected override void OnStart ()
	{
	}

	protected override void Setup ()
	{
	}
}
