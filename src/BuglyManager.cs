using UnityEngine;

/// <summary>
/// Runs in Awake so crash reporting is on before other scripts start.
/// </summary>
public class BuglyManager : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        //初始化插件默认会开启崩溃上报，打开调试模式会辅助开发者调试，观察SDK运行流程，SDK正式发布时需注意关闭
        BuglyAgent.ConfigDebugMode(false);
        // 初始化Bugly SDK
        BuglyAgent.InitWithAppId("YOUR_BUGLY_APP_ID");
        // SDK的异常信息主动上报方式(此函数会捕获UnityLog error中的crash信息，建议在SDK初始化后调用)
        BuglyAgent.EnableExceptionHandler();
    }
}
