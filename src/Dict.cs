/*
 * Provides a string-keyed store of mixed-type values that Unity can serialize and show in the
 * inspector, kept as a list of DictNode entries instead of a hash table. Dict does lookup,
 * insertion and removal by scanning that list. Each DictNode keeps one value in a field chosen by
 * its DictValueType tag. Writes go through DictNode.SetValueAsObject, which asks Dict.getTypeFor
 * for the tag, and reads go through GetValueAsObject, which uses the tag to pick the field back.
 * Integers, floats and strings are kept as text and parsed again on every read.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Мой класс словаря для возможности работы с ним через инспектор
/// </summary>
[System.Serializable]
public class Dict : IEnumerable<DictNode>
{


    /// <summary>
    /// Key uniqueness is checked only by Add, so nodes put into this public list directly can
    /// repeat a key, and every lookup then finds the first of them.
    /// </summary>
    public List<DictNode> nodes = new List<DictNode>();

    public Dict()
    {
        nodes = new List<DictNode>();
    }
    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    /// <summary>
    /// Вернуть лист ключей
    /// </summary>
    public List<string> Keys
    {
        get
        {
            List<string> result = new List<string>();
            // A null list gives an empty result; otherwise each call builds a fresh list in node
            // order.
            if (nodes != null)
                foreach (var node in nodes)
                    result.Add(node.key);
            return result;
        }
    }

    /// <summary>
    /// Установить или добавить ключ
    /// </summary>
    public void SetOrAdd(string key, object value)
    {
        // The list is scanned twice, once by HasKey and once more by the indexer or Add. Example:
        // SetOrAdd("hp", 5) on an empty Dict adds an Int node holding the text "5"; a later
        // SetOrAdd("hp", 2.5f) retypes that same node to Float.
        if (HasKey(key))
            this[key] = value;
        else
            Add(key, value);
    }

    /// <summary>
    /// Добавить ключ
    /// </summary>
    public void Add(string key, object value)
    {
        // Keys are compared with string ==, which is ordinal and case-sensitive, so "Hp" and "hp"
        // are different keys. A duplicate throws a plain Exception, not an ArgumentException.
        if (nodes.FindIndex(node => node.key == key) != -1) throw new Exception(string.Format("Object with key {0} elready exist", key));
        nodes.Add(new DictNode(key, value));
    }

    /// <summary>
    /// Удалить ключ
    /// </summary>
    public void Remove(string key)
    {
        var nodeIndex = nodes.FindIndex(node => node.key == key);
        // A missing key throws a plain Exception here, while the indexer and GetItem throw
        // KeyNotFoundException.
        if (nodeIndex == -1) throw new Exception(string.Format("No object with key {0} found", key));
        nodes.RemoveAt(nodeIndex);
    }
    /// <summary>
    /// Проверка на наличие ключа по значению
    /// </summary>
    public bool HasKey(string key)
    {
        return nodes.FindIndex(node => node.key == key) != -1;
    }
    /// <summary>
    /// Получить значение по ключу
    /// </summary>
    public object this[string key]
    {
        get
        {
            var nodeIndex = nodes.FindIndex(node => node.key == key);
            if (nodeIndex == -1) throw new KeyNotFoundException(string.Format("No object with key {0} found", key));
            return nodes[nodeIndex].GetValueAsObject();
        }
        set
        {
            var nodeIndex = nodes.FindIndex(node => node.key == key);
            if (nodeIndex == -1) throw new KeyNotFoundException(string.Format("No object withh key {0} found", key));
            nodes[nodeIndex].SetValueAsObject(value);
        }
    }
    /// <summary>
    /// Получить значение по ключу с автокастом
    /// </summary>
    public T GetItem<T>(string key)
    {
        var nodeIndex = nodes.FindIndex(node => node.key == key);
        if (nodeIndex == -1) throw new KeyNotFoundException(string.Format("No object withh key {0} found", key));
        // For value types the cast is an unboxing, so T must match the stored type exactly: an Int
        // node read with GetItem<float> throws InvalidCastException, while GetItem<int> works.
        return (T)nodes[nodeIndex].GetValueAsObject();
    }
    /// <summary>
    /// Определить тип значения
    /// </summary>
    public static DictValueType getTypeFor(object value)
    {
        DictValueType result;
        // Only Int32 and Single get numeric tags; long, double, bool and null all fall through to
        // Object. GameObject and Component are tested before UnityEngine.Object because both
        // derive from it, so moving the UnityObject test up would catch them.
        if (value is Int32)
            result = DictValueType.Int;
        else if (value is Single)
            result = DictValueType.Float;
        else if (value is string)
            result = DictValueType.String;
        else if (value is Vector3)
            result = DictValueType.Vector;
        else if (value is Color)
            result = DictValueType.Color;
        else if (value is GameObject)
            result = DictValueType.GameObject;
        else if (value is Component)
            result = DictValueType.Component;
        else if (value is UnityEngine.Object)
            result = DictValueType.UnityObject;
        else
            result = DictValueType.Object;
        return result;
    }

    public IEnumerator<DictNode> GetEnumerator()
    {
        // The explicit interface method above returns this result as the non-generic
        // IEnumerator.
        return nodes.GetEnumerator();
    }

    /// <summary>
    /// Строковое представление всех нодов
    /// </summary>
    public override string ToString()
    {
        // Example: nodes a = 1 and b = "x" give a header line followed by the lines "a: 1" and "b:
        // x", each ending in a newline.
        string result = "[Dict]:\n";
        foreach (var node in nodes)
            result += node.ToString() + "\n";
        return result;
    }
}

/// <summary>
/// Класс ноды
/// Хранит имя ноды и значение
/// Так же хранит тип значение т.к. в json нет кастов
/// </summary>
[System.Serializable]
public class DictNode
{
    public string key;
    /// <summary>
    /// The tag decides which of the fields below is read; when a node is retyped, the fields for
    /// other types keep their old contents and are ignored.
    /// </summary>
    public DictValueType type;
    public string value;
    public Vector3 vectorValue;
    public Color colorValue;
    public GameObject gameObjectValue;
    public Component componentValue;
    public UnityEngine.Object unityObjectValue;
    public System.Object objectValue;

    public DictNode() { }

    /// <summary>
    /// The text is stored as given and not checked against the type, so a non-numeric string tagged
    /// Int or Float makes later reads throw from int.Parse or float.Parse.
    /// </summary>
    public DictNode(string key, DictValueType type, string value)
    {
        this.key = key;
        this.type = type;
        this.value = value;
    }

    public DictNode(string key, System.Object value)
    {
        this.key = key;
        SetValueAsObject(value);
    }

    /// <summary>
    /// Строковое представление ноды
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}: {1}", key, GetValueAsObject().ToString());
    }

    /// <summary>
    /// вернуть значения узла
    /// </summary>
    public System.Object GetValueAsObject()
    {
        // Int and Float text is parsed with the current culture, the same culture that ToString
        // used when SetValueAsObject stored it.
        if (type == DictValueType.Float) return float.Parse(value);
        else if (type == DictValueType.Int) return int.Parse(value);
        else if (type == DictValueType.String) return value;
        else if (type == DictValueType.Vector) return vectorValue;
        else if (type == DictValueType.Color) return colorValue;
        else if (type == DictValueType.Component) return componentValue;
        else if (type == DictValueType.GameObject) return gameObjectValue;
        else if (type == DictValueType.UnityObject) return unityObjectValue;
        else if (type == DictValueType.Object) return objectValue;
        else throw new NotSupportedException(string.Format("Type {0} not supported", type.ToString()));
    }
    /// <summary>
    /// Установить значение узла
    /// </summary>
    public void SetValueAsObject(System.Object value)
    {
        // The tag is replaced before the value is stored, and a null value is tagged Object and
        // stored in objectValue.
        type = Dict.getTypeFor(value);
        if (type == DictValueType.Float || type == DictValueType.Int || type == DictValueType.String)
            this.value = value.ToString();
        else if (type == DictValueType.Vector)
            vectorValue = (Vector3)value;
        else if (type == DictValueType.Color)
            colorValue = (Color)value;
        else if (type == DictValueType.Component)
            componentValue = (Component)value;
        else if (type == DictValueType.GameObject)
            gameObjectValue = (GameObject)value;
        else if (type == DictValueType.UnityObject)
            unityObjectValue = (UnityEngine.Object)value;
        else if (type == DictValueType.Object)
            objectValue = value;
        else throw new NotSupportedException(string.Format("Type {0} not supported", type.ToString()));
    }
}
