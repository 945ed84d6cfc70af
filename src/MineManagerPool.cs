/// <summary>
/// Single shared pool of mine-floor managers, reached through getInstance. The nested Holder class
/// creates the instance the first time it is needed. FindCurManager scans managerList in order and
/// returns the first manager that is in use on the given floor, or null. AddManager gives each new
/// manager the next curId value. It puts the manager to work on the floor if that floor is free,
/// otherwise it adds it to noWorkList. Employ ignores a null choice. Otherwise it cancels the
/// floor's skill, moves any current manager to noWorkList, and then makes the chosen manager the
/// floor's active one, taking it out of noWorkList.
/// </summary>
public class MineManagerPool : BaseManagersPool
{
	private MineManagerPool ()
	{
	}

	private static class Holder
	{
		public static MineManagerPool INSTANCE = new MineManagerPool ();
	}

	public static MineManagerPool getInstance ()
	{
		return Holder.INSTANCE;
	}

	public override void Employ (ManagerData chooseItem, int floor)
	{
		if (chooseItem is null) {
			return;
		}
		CancelSkill (floor);
		ManagerData curManager = FindCurManager (floor);
		if (curManager != null) {
			curManager.isUsing = false;
			noWorkList.Add (curManager);
		}
		chooseItem.isUsing = true;
		chooseItem.floor = floor;
		noWorkList.Remove (chooseItem);
	}

	public override void AddManager (int floor)
	{
		ManagerData newManager = new ManagerData ();
		newManager.managerId = ++curId;
		SetType (newManager);
		managerList.Add (newManager);
		if (FindCurManager (floor) == null) {
			newManager.isUsing = true;
			newManager.floor = floor;
		} else {
			newManager.isUsing = false;
			noWorkList.Add (newManager);
		}
	}

	public override ManagerData FindCurManager (int floor)
	{
		for (int i = 0; i < managerList.Count; i++) {
			ManagerData managerData = managerList [i];
			if (managerData.floor == floor && managerData.isUsing) {
				return managerList [i];
			}
		}
		return null;
	}
}
