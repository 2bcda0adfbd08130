/*
 * A two-level dictionary from a first key to an inner dictionary. Its indexer hides the base
 * indexer and creates an empty inner dictionary the first time a key is read, so reads never throw
 * for a missing first key.
 */
using System.Collections.Generic;

public class MultiKeyDictionary<T1, T2, T3> : Dictionary<T1, Dictionary<T2, T3>> {

    public Dictionary<T2, T3> this[T1 key] {
        get {
            if (!ContainsKey(key)) Add(key, new Dictionary<T2, T3>());

            Dictionary<T2, T3> value;
            TryGetValue(key, out value);
            return value;
        }
    }

    /// <summary>
    /// When key1 is absent, TryGetValue leaves value null and this returns false; unlike the
    /// indexer, it adds nothing.
    /// </summary>
    public bool ContainsKey(T1 key1, T2 key2) {
        Dictionary<T2, T3> value;
        TryGetValue(key1, out value);

        if (value == null) return false;

        return value.ContainsKey(key2);
    }
}
