/*
 * Plays or stops the AudioSource on this object according to the saved background-music setting,
 * which defaults to off. It checks the setting once in Start and again each time the game's
 * messenger posts the music-status change message.
 */
using BFF;
using EventMsg;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundSoundController : MonoBehaviour
{
    private AudioSource bgm;

    // Start is called before the first frame update
    void Start()
    {
        bgm = GetComponent<AudioSource>();
        GameSceneController.Instance.gameObject.GetContext().Get<Messenger>()
            .Subscribe("msg.game.bgm.status.change", ChangeBgmStatus);
        ChangeBgmStatus();
    }

    private void ChangeBgmStatus()
    {
        if (PlayerPrefsUtil.GetBool("settingdialog.bgm.status", false))
        {
            bgm.Play();
        }
        else
        {
            bgm.Stop();
        }
    }
}
