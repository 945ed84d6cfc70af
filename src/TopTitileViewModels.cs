/*
 * Keeps the top title bar's coin, super-coin and idle-income texts in step with messenger
 * messages. Its setting button opens the settings dialog. It expects a TopTitleView on the same
 * object, which is read in Awake before any listener is added.
 */
using BFF;
using EventMsg;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TopTitileViewModels : MonoBehaviour
{
    private TopTitleView view;
    private Messenger messenger;

    private void Awake()
    {
        var ctx = gameObject.GetContext();
        messenger = ctx.Get<Messenger>();
        view = gameObject.GetComponent<TopTitleView>();
        view.setting.onClick.AddListener(Setting);
        messenger.Subscribe<BigDecimal>("msg.top.coin.view.update", UpdateCoins);
        messenger.Subscribe<long>("msg.top.supercoin.view.update", UpdateSuperCoins);
        messenger.Subscribe<BigDecimal>("msg.top.idleincome.view.update", UpdateIdleIncome);
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    private void UpdateIdleIncome(BigDecimal obj)
    {
        view.idleCoins.text = obj.ToString() + "/秒";
    }

    private void UpdateSuperCoins(long obj)
    {
        // Super coins arrive as a whole-number long and are shown in the cash text.
        view.cash.text = obj.ToString();
    }

    private void UpdateCoins(BigDecimal obj)
    {
        view.coin.text = obj.ToString();
    }

    private void Setting()
    {
        DialogFactory.Instance.ShowDialog("SETTING_DIALOG");
    }
}
