/*
 * Shows the privacy dialog prefab from Resources as soon as this object starts. ShowDialog falls
 * back to the object named Canvas when no parent is passed. ShowPrivacyDialog keeps the created
 * instance, so repeat calls create nothing, and dialogType is not used.
 */
using UnityEngine;

using BFF;
using Melnetro.AssetManager;
using Melnetro.AssetManager.AsyncOperations;

public class PrivacyDialogFactory : MonoBehaviour
{
    GameObject defaultParent;
    GameObject PrivacyDialog;

    void Start()
    {
        ShowDialog(null, 0);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// 显示隐私政策协议对话框
    /// </summary>
    public void ShowDialog(GameObject parent,int dialogType)
    {
        if (parent==null)
        {
            if(defaultParent == null)
            {
                // Found once and cached for later parentless calls.
                defaultParent = GameObject.Find("Canvas");
            }
            parent = defaultParent;
        }
        ShowPrivacyDialog("Dialog/PrivacyDialog", parent,dialogType);
    }

    public void ShowPrivacyDialog(string dialogPath, GameObject parent,int dialogType)
    {
        if (PrivacyDialog==null)
        {
            PrivacyDialog= Instantiate(Resources.Load(dialogPath), parent.transform) as GameObject;
        }
    }
}
