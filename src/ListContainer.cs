using System;
using System.Collections.Generic;

/// <summary>
/// Wraps a list for JsonUtility, which cannot write a bare list: {"dataList":[...]}.
/// </summary>
[Serializable]
public class ListContainer<T>
{
    public List<T> dataList;
}
