/*
 * Hides the native loading screen, makes the player accept the privacy dialog once, then downloads
 * the preload asset group and switches to GameScene. Start either shows the dialog, whose agree
 * button later calls Init, or calls Init directly. Init requests the preload size, the size
 * callback starts the download, and download completion loads the scene after 0.5 seconds. Update
 * feeds progress to SetProgress while the handle is valid and unfinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

using BFF;
using Melnetro.AssetManager;
using Melnetro.AssetManager.AsyncOperations;
using UnityEngine.SceneManagement;
/// <summary>
/// 进入主场景阶段的加载场景
/// </summary>
public class LoadingSceneView : MonoBehaviour
{
    /// <summary>
    /// An empty group name skips the size query and the download and goes straight to GameScene.
    /// </summary>
    [SerializeField]
    private string _preload = "must";

    private long _preloadSize;
    private AsyncOperationHandle _preloadOperationHandle;
    private bool _isDone;

    GameObject defaultParent;
    private PrivacyView privacyView;

    void Start()
    {
        _isDone = false;
        HideLoading();
        // The flag lives in player prefs, so the dialog appears only until the first agreement.
        if (PlayerPrefsUtil.GetBool("msg.game.first.agree.privacy",false)==false)
        {
            ShowPrivacyDialog();

            //隐私政策同意后直接进入游戏，游戏内的音乐是播放，勾选框是不打勾的
            PlayerPrefsUtil.SetBool("settingdialog.bgm.status", true);
            PlayerPrefsUtil.SetBool("settingdialog.sound.status",true);
            return;
        }
        Init();
    }

    private void Init()
    {
        if (string.IsNullOrEmpty(_preload))
        {
            OnCompleted(null);
            return;
        }

        //获取预下载资源的大小
        AssetManagerFacade.GetPreloadedSize(_preload).Completed += OnGetPreloadedSize;
    }

    public void SetDescription(string desc)
    {
    }

    public void SetProgress(float val)
    {
    }

    private void OnGetPreloadedSize(object size)
    {
        _preloadSize = 0;
        // The size arrives as an object and is parsed from its string form; 10485760 bytes gives
        // 10 M in the description.
        if (!long.TryParse(size.ToString(), out _preloadSize))
            return;

        SetDescription($"Downloading {_preloadSize * 1f / 1024 / 1024} M");

        //预下载资源
        _preloadOperationHandle = AssetManagerFacade.DownloadPreloaded();
        _preloadOperationHandle.Completed += OnCompleted;
    }

    private void Update()
    {
        if (_preloadOperationHandle.IsValid() && !_preloadOperationHandle.IsDone)
        {
            SetProgress(_preloadOperationHandle.PercentComplete);
        }
    }

    private async void OnCompleted(object o)
    {
        // Both the empty-preload path and download completion end here, so the scene switch is
        // always delayed by 0.5 seconds.
        await Task.Delay(TimeSpan.FromSeconds(0.5));
        SceneLoader.LoadScene("GameScene");
    }

    /// <summary>
    /// 显示隐私政策协议对话框
    /// </summary>
    private void ShowPrivacyDialog()
    {
        if (defaultParent == null)
        {
            defaultParent = GameObject.Find("LoadingCanvas");
        }
        var view = Instantiate(Resources.Load("Dialog/PrivacyDialog"), defaultParent.transform) as GameObject;
        privacyView = view.GetComponent<PrivacyView>();
        privacyView.agree.onClick.AddListener(StartGameScene);
    }

    /// <summary>
    /// 开始游戏场景
    /// </summary>
    private void StartGameScene()
    {
        PlayerPrefsUtil.SetBool("msg.game.first.agree.privacy", true);
        Init();
    }


    private IEnumerator WaitForEndOfLoadingScene()
    {
        float shortTime = 0.2f;
        yield return new WaitForSeconds(shortTime);
        Singleton<NativeCallers>.GetInstance().HideLoading();
    }

    private void HideLoading()
    {
        Singleton<NativeCallers>.GetInstance().HideLoading();
    }

}
