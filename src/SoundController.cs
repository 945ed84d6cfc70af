/*
 * Gives every Button under this object a click sound that plays only while the saved sound setting
 * is on. The setting is cached in soundStatus and read again whenever the messenger posts the
 * sound-status change message.
 */
using System;
using BFF;
using EventMsg;
using UnityEngine;
using UnityEngine.UI;

public class SoundController : MonoBehaviour
{
    private Transform[] children;

    private AudioSource music;

    private AudioClip clickSound;

    private bool soundStatus;

    private IDisposable subscription;

    private void Awake()
    {
        clickSound = Resources.Load<AudioClip>("Music/open");
    }

    void Start()
    {
        // Read before subscribing so soundStatus is set even if no change message is ever posted;
        // a missing setting counts as off.
        ChangeSoundStatus();
        subscription = GameSceneController.Instance.gameObject.GetContext().Get<Messenger>()
            .Subscribe("msg.game.sound.status.change", ChangeSoundStatus);
        music = gameObject.AddComponent<AudioSource>();
        music.clip = clickSound;

        // GetComponentsInChildren includes this object's own Transform, so a Button on this object
        // also gets the sound.
        children = GetComponentsInChildren<Transform>();
        foreach (var child in children)
        {
            if (child.GetComponent<Button>())
            {
                child.GetComponent<Button>().onClick.AddListener(Click);
            }
        }
    }

    private void OnDestroy()
    {
        // Null when the object goes before its Start has run.
        if (subscription != null) subscription.Dispose();
    }

    private void ChangeSoundStatus()
    {
        soundStatus = PlayerPrefsUtil.GetBool("settingdialog.sound.status", false);
    }

    public void Click()
    {
        if (music && soundStatus)
        {
            music.PlayOneShot(clickSound);
        }
    }
}
