/// <summary>
/// One shared instance, created by the nested holder's static field and returned by getInstance;
/// the constructor is private.
/// </summary>
public class CarManagerPool : BaseManagersPool
{
    private CarManagerPool()
    {
    }

    public static CarManagerPool getInstance()
    {
        return Holder.INSTANCE;
    }

    private static class Holder
    {
        public static CarManagerPool INSTANCE = new CarManagerPool();
    }
}
