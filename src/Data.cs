/*
 * Wraps a Dict on a component: Add calls Dict.Add, Set writes through the indexer, and Get and
 * GetItem read by key.
 */
using UnityEngine;

public class Data : MonoBehaviour {
    public Dict data;
    
    public void Add(string key, object value) {
        data.Add(key, value);
    }

    public object Get(string key) {
        return data[key];
    }

    public T GetItem<T>(string key) {
        return data.GetItem<T>(key);
    }

    public void Set(string key, object value) {
        data[key] = value;
    }
}
