/*
 * Assembles one corridor. On wake it instantiates the content panel under itself and attaches the
 * miner and manager factories. SetData then passes the floor to both factories and the full data
 * to the panel.
 */
using BFF;
using UnityEngine;

//单个巷道通用控制器
public class CorridorsController : MonoBehaviour
{
    //巷道的组件，配置了巷道的组成部分
    private CorridorView corridorView;
    private Context context;
    private MinerFactory minerFactory;
    private MineManagerFactory mineManagerFactory;
    private CorridorsContentViewModel corridorsContentViewModel;

    void Awake()
    {
        context = gameObject.GetContext();
        corridorView = gameObject.GetComponent<CorridorView>();
        CreateContent();
        CreateMiner();
        CreateManager();
    }

    private void CreateMiner()
    {
        minerFactory = gameObject.AddComponent<MinerFactory>();
    }

    private void CreateManager()
    {
        mineManagerFactory = gameObject.AddComponent<MineManagerFactory>();
    }

    //加载游戏Content内容
    private void CreateContent()
    {
        GameObject content = Instantiate(corridorView.corridorsContent, gameObject.transform);
        // The context is attached before the view model is added because its Awake reads the
        // Messenger from this context.
        content.SetContext(context);
        corridorsContentViewModel = content.AddComponent<CorridorsContentViewModel>();
    }

    public void SetData(CorridorData data)
    {
        minerFactory.SetFloor(data.Floor);
        mineManagerFactory.SetFloor(data.Floor);
        corridorsContentViewModel.SetData(data);
    }
}
