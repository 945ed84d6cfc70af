/// <summary>
/// View holder type for ManagerData items, with no members of its own.
/// </summary>
public class ManagerViewHolder : BaseViewHolder<ManagerData>
{
}
