using BFF;
using UnityEngine;

public class GroundFactory : MonoBehaviour
{
    //数据上下文
    private BFF.Context context;
    private XmlOperationUtil xmlOperationUtil;

    //仓库数据模型 
    private GroundModel groundModel;

    private void Awake()
    {
        xmlOperationUtil = XmlOperationUtil.GetInstance();
        context = gameObject.GetContext();
        // The warehouse view logic is added in Awake so its subscription exists before anything
        // posts ground updates.
        gameObject.AddComponent<GroundViewModels>();
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }

    private void OnDestroy()
    {
    }
}
