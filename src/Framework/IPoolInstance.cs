/// <summary>
/// An object that PoolManager hands out (Impl) and takes back for reuse (Recover).
/// </summary>
public interface IPoolInstance
{
    void Impl();

    void Recover();
}
