using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Saves and loads a list as {"dataList":[...]}. An empty string loads as a container with a null
/// dataList.
/// </summary>
public static class JsonTool<T>
{
    public static string SerializeToJson(List<T> _list)
    {
        return JsonUtility.ToJson(new ListContainer<T> { dataList = _list });
    }

    public static ListContainer<T> DeserializeFromJson(string _json)
    {
        if (string.IsNullOrEmpty(_json))
        {
            return new ListContainer<T>();
        }
        return JsonUtility.FromJson<ListContainer<T>>(_json);
    }
}
