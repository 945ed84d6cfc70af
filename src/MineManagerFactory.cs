/*
 * Creates the corridor's manager once, on the first SetFloor, and tags its view model with the
 * floor as its type.
 */
using System.Runtime.CompilerServices;
using BFF;
using UnityEngine;

//巷道manager创建
public class MineManagerFactory : MonoBehaviour
{
    private Context context;
    private CorridorView corridorView;
    private GameObject manager;
    private int floor;

    void Awake()
    {
        context = gameObject.GetContext();
        corridorView = gameObject.GetComponent<CorridorView>();
    }

    public void SetFloor(int floor)
    {
        this.floor = floor;
        EmplyManager();
    }



    //角色加载与否跟随矿工加载与否
    public void EmplyManager()
    {
        // Later SetFloor calls find the manager already present and neither recreate nor retype
        // it.
        if (manager == null)
        {
            manager = Instantiate(corridorView.mineManager, gameObject.transform);
            manager.AddComponent<ManagerViewModel>().SetType(floor);
            manager.SetContext(context);
        }
    }
}
