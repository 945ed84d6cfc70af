using BFF;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Held by every dialog prefab. Closing posts the hide message first, then destroys the dialog, so
/// the dialogs that pay in OnDestroy pay on closing.
/// </summary>
public class DialogController : MonoBehaviour
{
    public Button closeBtn;

    void Awake()
    {
        closeBtn.onClick.AddListener(Close);
    }

    public void Open()
    {
        gameObject.SetActive(true);
        gameObject.GetContext().Get<Messenger>().Post("msg.show.guideto");
    }

    private void Close()
    {
        gameObject.GetContext().Get<Messenger>().Post("msg.hide.guideto");
        Destroy(gameObject);
    }
}
