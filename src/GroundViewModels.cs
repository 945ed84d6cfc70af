/*
 * Shows the ground warehouse's coin total on its GroundView and switches its two lights to match.
 * It updates whenever the messenger posts msg.ground.view.update.
 */
using BFF;
using EventMsg;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GroundViewModels : MonoBehaviour
{
    private GroundView groundView;

    private Messenger messenger;

    private void Awake()
    {
        groundView = GameObject.Find("GroundWarehourse").GetComponent<GroundView>();
        var ctx = gameObject.GetContext();
        messenger = ctx.Get<Messenger>();
        // Both lights stay off until the first update arrives.
        groundView.red.SetActive(false);
        groundView.green.SetActive(false);
        messenger.Subscribe<BigDecimal>("msg.ground.view.update",UpdateGroundView);
    }

    private void UpdateGroundView(BigDecimal groundCoins)
    {
        groundView.text.SetText(groundCoins.ToString());
        groundView.text.GetComponent<ContentSizeFitter>().SetLayoutHorizontal();
        ControllerLight(groundCoins);
    }

    private void ControllerLight(BigDecimal groundCoins)
    {
        // Red alone marks a total of exactly 0; any other amount turns red off and shows green.
        if (groundCoins == 0)
        {
            groundView.red.SetActive(true);
            groundView.green.SetActive(false);
        }
        else
        {
            groundView.red.SetActive(false);
            groundView.green.SetActive(true);
        }
    }
}
