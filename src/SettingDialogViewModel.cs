/*
 * Settings dialog view model. Each button toggles a stored setting, redraws its control, and posts
 * a change message so other listeners can react. All the state lives in SettingDialogModel, so
 * every view refresh reads back the stored value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
 
public class SettingDialogViewModel : AbstractViewModel
{
    private SettingDialogView view;
    private TextMeshProUGUI bgmText;  
    private TextMeshProUGUI soundText;

	/// <summary>
	/// InitView runs before any listener is added because it finds the label texts that the update
	/// methods write to.
	/// </summary>
	protected override void OnStart()
	{
        view = gameObject.GetComponent<SettingDialogView>();
        InitView();
        view.bgmBtn.onClick.AddListener(ChangeBgmStatus);
        view.soundBtn.onClick.AddListener(ChangeSoundStatus);
        view.privacyBtn.onClick.AddListener(ShowPrivacy);
    }

    /// <summary>
    /// The message is posted after the stored value changes, so listeners that read BgmStatus see
    /// the new value.
    /// </summary>
    private void ChangeBgmStatus()
    {
        if (SettingDialogModel.BgmStatus)
        {
            SettingDialogModel.BgmStatus = false;
        }else
        {
            SettingDialogModel.BgmStatus = true;
        }
        UpdateBgmView();
        messenger.Post("msg.game.bgm.status.change");
    }
    /// <summary>
    /// Follows the same toggle, redraw and post order as the music button, using the sound setting
    /// and its message.
    /// </summary>
    private void ChangeSoundStatus()
    {
        if (SettingDialogModel.SoundStatus)
        {
            SettingDialogModel.SoundStatus = false;
        }else
        {
            SettingDialogModel.SoundStatus = true; 
        }
        UpdateSoundView();
        messenger.Post("msg.game.sound.status.change");
    }

    /// <summary>
    /// Opens the privacy policy page in a web view.
    /// </summary>
    private void ShowPrivacy()
    {
        WebViewController.ShowWebView("https://cdn.app.example/privacy/privacy.htm");
    }

    private void InitView()
    {
        // Each button needs a child named Text that has a TextMeshProUGUI component.
        bgmText = view.bgmBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        soundText = view.soundBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>();
        UpdateBgmView();
        UpdateSoundView();
    } 
    /// <summary>
    /// While music is on, the button shows closeBg and the close label and the forbid icon is
    /// hidden. While music is off, it is the other way round.
    /// </summary>
    private void UpdateBgmView()
    {
        if (SettingDialogModel.BgmStatus)
        {
            view.bgmBtn.image.sprite = view.closeBg;
            view.bgmForbid.gameObject.SetActive(false);
            bgmText.text = "关闭";
        }else
        {
            view.bgmBtn.image.sprite = view.openBg;
            view.bgmForbid.gameObject.SetActive(true);
            bgmText.text = "开启";  
        }
    }
    /// <summary>
    /// Same mapping as UpdateBgmView, for the sound button.
    /// </summary>
    public void UpdateSoundView()
    {
        if (SettingDialogModel.SoundStatus)
        {
            view.soundBtn.image.sprite = view.closeBg;
            view.soundForbid.gameObject.SetActive(false);
            soundText.text = "关闭";
        }else
        {
            view.soundBtn.image.sprite = view.openBg;
            view.soundForbid.gameObject.SetActive(true);
            soundText.text = "开启";  
        }
    }

	protected override void Setup()
	{
	}
}
