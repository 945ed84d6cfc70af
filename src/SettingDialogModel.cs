/*
 * Static settings for background music and sound. Each get and set reads or writes PlayerPrefsUtil
 * directly, with no cached copy.
 */
using UnityEngine;
 
public class SettingDialogModel
{
	public static bool BgmStatus {
		get {
			return PlayerPrefsUtil.GetBool("settingdialog.bgm.status");
		}
		set {
			PlayerPrefsUtil.SetBool("settingdialog.bgm.status",value);
		}
	}
	public static bool SoundStatus {
		get {
			return PlayerPrefsUtil.GetBool("settingdialog.sound.status");
		}
		set {
			PlayerPrefsUtil.SetBool("settingdialog.sound.status",value);
		}
	}
}
