using UnityEngine;
using UnityEngine.UI;

using BFF;
using Melnetro.AssetManager;
using Melnetro.AssetManager.AsyncOperations;
/// <summary>
/// 隐私政策协议
/// </summary>
public class PrivacyView : MonoBehaviour
{
    //隐私政策协议URL
    public const string PRIVACY_URL = "https://cdn.example/game/privacy.htm";
    //服务协议URL
    public const string SERVICE_URL = "https://cdn.example/game/terms_of_service.html";

    /// <summary>
    /// The agree listener is added by the owner of the dialog, not in this class.
    /// </summary>
    public Button agree;//同意
    public Button PrivacyPolicy;//隐私政策按钮
    public Button ServiceAgreement;//服务协议按钮
    public Button exit;//不同意，退出游戏

    // Start is called before the first frame update
    void Start()
    {
        PrivacyPolicy.onClick.AddListener(ShowPrivacyPolicy);
        ServiceAgreement.onClick.AddListener(ShowServiceAgreement);
        exit.onClick.AddListener(Exit);
    }

    /// <summary>
    /// 显示隐私政策
    /// </summary>
    private void ShowPrivacyPolicy()
    {
        // Opens the hosted policy page inside the game rather than in an external browser.
        WebViewController.ShowWebView(PRIVACY_URL);
    }

    /// <summary>
    /// 显示服务协议
    /// </summary>
    private void ShowServiceAgreement()
    {
        WebViewController.ShowWebView(SERVICE_URL);
    }

    /// <summary>
    /// 关闭游戏
    /// </summary>
    private void Exit()
    {
        // Refusing consent ends the app; in the editor Application.Quit does nothing.
        Application.Quit();
    }
}
