using System.Collections.Generic;

/// <summary>
/// A config table's row type: the table is loaded on first use and keyed by each row's GetKey().
/// </summary>
public abstract class ConfigLO<K, T> where T : ConfigLO<K, T>
{
    private static Dictionary<K, T> s_Dictionary;

    protected abstract K GetKey();

    public static Dictionary<K, T> Dictionary
    {
        get
        {
            if (s_Dictionary == null)
            {
                Dictionary<K, T> rows = new Dictionary<K, T>();
                foreach (T row in ConfigLoader.Load<T>())
                {
                    rows.Add(row.GetKey(), row);
                }
                s_Dictionary = rows;
            }
            return s_Dictionary;
        }
    }

    /// <summary>
    /// The row with that key, or null.
    /// </summary>
    public static T Get(K key)
    {
        T row;
        return Dictionary.TryGetValue(key, out row) ? row : null;
    }
}
