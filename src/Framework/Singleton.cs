/// <summary>
/// One lazily created instance per type, reached as Singleton&lt;X&gt;.Instance or X.Instance.
/// </summary>
public class Singleton<T> where T : class, new()
{
    private static T s_Instance;

    public static T Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new T();
            }
            return s_Instance;
        }
    }
}
