/*
 * Opens the game's dialogs by name. Each dialog is loaded from a Resources prefab under a UI
 * parent, and one instance is kept per dialog kind. Awake stores this component as the shared
 * Instance, reads the Messenger from the context set on its GameObject and subscribes to the
 * idle-income response. Start then posts the matching request, so the reply can only arrive after
 * the subscription exists. Every dialog it creates gets the same context and a view model
 * component, and is opened through its DialogController. The held references tie each dialog to
 * this factory, so a later request for the same kind reuses or skips the existing object.
 */
using UnityEngine;
using UnityEngine.UI;
using BFF;

public class DialogFactory : MonoBehaviour
{
    public const string MANAGER_DIALOG_NAME = "MANAGER_DIALOG";
    public const string IDLEINCOME_DIALOG_NAME = "IDLEINCOME_DIALOG";
    public const string DOUBLE_IDLEINCOME_DIALOG_NAME = "DOUBLE_IDLEINCOME_DIALOG";
    public const string PROMOTE_DIALOG_NAME = "PROMOTE_DIALOG";
    public const string SETTING_DIALOG_NAME = "SETTING_DIALOG";
    public const string MINEOVERVIEW_DIALOG_NAME = "MINEOVERVIEW_DIALOG";

    /// <summary>
    /// Values for the dialogType argument. The one-argument ShowDialog passes 0, and only the
    /// manager dialog receives the type.
    /// </summary>
    public const int DIALOG_TYPE_ELEVATOR = -1;
    public const int DIALOG_TYPE_CAR = -2;

    /// <summary>
    /// Set in Awake, so Instance is null until a DialogFactory has woken, and the most recently
    /// woken one replaces any earlier one.
    /// </summary>
    static DialogFactory _instance;

    GameObject defaultParent;

    GameObject managerDialog;
    GameObject IncomeDialog;
    GameObject DoubleIdleDialog;
    GameObject PromoteDialog;
    GameObject settingDialog;
    GameObject toast;
    GameObject MineOverviewDialog;

    Context context;
    Messenger messenger;
    public static DialogFactory Instance
    {
        get
        {
            return _instance;
        }
    }
    void Awake()
    {
        _instance = this;
        context = ContextGameObjectExtensions.GetContext(gameObject);
        messenger = context.Get<Messenger>();
        messenger.Subscribe<BigDecimal>("msg.coincenter.respone.idleincome", GetIdleCoins);
    }
    void Start()
    {
        messenger.Post("msg.coincenter.request.idleincome");
    }

    public void ShowDialog(string dialogName)
    {
        ShowDialog(dialogName, null, 0);
    }

    public void ShowDialog(string dialogName, int dialogType)
    {
        ShowDialog(dialogName, null, dialogType);
    }

    /// <summary>
    /// A null parent becomes the object named "UICanvas", which is looked up once and cached in
    /// defaultParent. The name is then matched against the constants, and a name that matches none
    /// of them does nothing. dialogType is forwarded only to the manager dialog.
    /// </summary>
    public void ShowDialog(string dialogName, GameObject parent, int dialogType)
    {
        if (parent == null)
        {
            if (defaultParent == null)
            {
                defaultParent = GameObject.Find("UICanvas");
            }
            parent = defaultParent;
        }
        string dialogPath;
        if (dialogName == MANAGER_DIALOG_NAME)
        {
            dialogPath = "Dialog/ManagerDialog/ManagerDialog";
            ShowManagerDialog(dialogPath, parent, dialogType);
        }
        else if (dialogName == IDLEINCOME_DIALOG_NAME)
        {
            dialogPath = "Dialog/IdleIncomeDialog";
            ShowIdleIncomeDialog(dialogPath, parent);
        }
        else if (dialogName == PROMOTE_DIALOG_NAME)
        {
            dialogPath = "Dialog/PromoteDialog";
            ShowPromoteDialog(dialogPath, parent);
        }
        else if (dialogName == SETTING_DIALOG_NAME)
        {
            dialogPath = "Dialog/SettingDialog";
            ShowSettingDialog(dialogPath, parent);
        }
        else if (dialogName == DOUBLE_IDLEINCOME_DIALOG_NAME)
        {
            dialogPath = "Dialog/DoubleIdleIncomeDialog";
            ShowDoubleIdleIncomeDialog(dialogPath, parent);
        }
        else if (dialogName == MINEOVERVIEW_DIALOG_NAME)
        {
            dialogPath = "Dialog/MineOverviewDialog/MineOverviewDialog";
            ShowMineOverviewDialog(dialogPath, parent);
        }
    }

    /// <summary>
    /// Creates and opens the manager dialog once. While managerDialog is still held, later calls
    /// neither rebuild nor reopen it, so a different dialogType has no effect. Once the object is
    /// destroyed, Unity's null check reports it as null and the next call builds it again.
    /// </summary>
    void ShowManagerDialog(string dialogPath, GameObject parent, int dialogType)
    {
        if (managerDialog == null)
        {
            managerDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            managerDialog.SetContext(context);
            managerDialog.AddComponent<ManagerDialogModel>().DialogType = dialogType;
            managerDialog.AddComponent<ManagerDialogViewModel>();
            managerDialog.GetComponent<DialogController>().Open();
        }
    }

    /// <summary>
    /// Unlike the manager dialog, this one is built once and then reopened on every call.
    /// </summary>
    void ShowIdleIncomeDialog(string dialogPath, GameObject parent)
    {
        if (IncomeDialog == null)
        {
            IncomeDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            IncomeDialog.SetContext(context);
            IncomeDialog.AddComponent<IdleIncomeDialogViewModel>();
        }
        IncomeDialog.GetComponent<DialogController>().Open();
    }

    void ShowDoubleIdleIncomeDialog(string dialogPath, GameObject parent)
    {
        if (DoubleIdleDialog == null)
        {
            DoubleIdleDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            DoubleIdleDialog.SetContext(context);
            DoubleIdleDialog.AddComponent<DoubleIdleIncomeViewModel>();
        }
        DoubleIdleDialog.GetComponent<DialogController>().Open();
    }
    /// <summary>
    /// Handler for the idle-income reply. ShowDialog guarantees that IncomeDialog exists and is
    /// open before its view model receives the amount on the next line.
    /// </summary>
    void GetIdleCoins(BigDecimal obj)
    {
        ShowDialog(IDLEINCOME_DIALOG_NAME);
        IncomeDialog.GetComponent<IdleIncomeDialogViewModel>().GetIdleCoins(obj);
    }

    /// <summary>
    /// Same create-once, open-once rule as the manager dialog: a held dialog is not reopened.
    /// </summary>
    void ShowPromoteDialog(string dialogPath, GameObject parent)
    {
        if (PromoteDialog == null)
        {
            PromoteDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            PromoteDialog.SetContext(context);
            PromoteDialog.AddComponent<PromoteDialogViewModel>();
            PromoteDialog.GetComponent<DialogController>().Open();
        }
    }

    void ShowSettingDialog(string dialogPath, GameObject parent)
    {
        if (settingDialog == null)
        {
            settingDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            settingDialog.SetContext(context);
            settingDialog.AddComponent<SettingDialogViewModel>();
            settingDialog.GetComponent<DialogController>().Open();
        }
    }

    /// <summary>
    /// Shows a toast only when no toast object is held, so the text of a call made while one exists
    /// is dropped. The parent is looked up by name on each creation instead of using defaultParent.
    /// </summary>
    public void ShowToast(string toastText, float showTime = 1.5f)
    {
        if (toast == null)
        {
            toast = Instantiate(Resources.Load("Dialog/Toast"), GameObject.Find("UICanvas").transform) as GameObject;
            toast.GetComponent<ToastController>().ShowToast(toastText, showTime);
        }
    }

    /// <summary>
    /// Reused and reopened on each call, like the idle-income dialogs.
    /// </summary>
    void ShowMineOverviewDialog(string dialogPath, GameObject parent)
    {
        if (MineOverviewDialog == null)
        {
            MineOverviewDialog = Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
            MineOverviewDialog.SetContext(context);
            MineOverviewDialog.AddComponent<MineOverviewViewModel>();
        }
        MineOverviewDialog.GetComponent<DialogController>().Open();
    }
}
