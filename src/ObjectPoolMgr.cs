using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses objects instead of creating and destroying them. A pool is a prefab or the name of a
/// prefab in Resources. Recycle hides an object until Alloc hands it out
/// again.
/// </summary>
public class ObjectPoolMgr : Singleton<ObjectPoolMgr>
{
    private readonly Dictionary<object, Stack<GameObject>> idle = new Dictionary<object, Stack<GameObject>>();
    private readonly Dictionary<GameObject, object> owner = new Dictionary<GameObject, object>();
    private readonly HashSet<GameObject> recycled = new HashSet<GameObject>();

    /// <summary>
    /// Counts the hand-outs of each object, so a timed recycle only takes back the same hand-out.
    /// </summary>
    private readonly Dictionary<GameObject, int> allocations = new Dictionary<GameObject, int>();

    public GameObject Alloc(string _name, Vector3 _position, Quaternion _rotation)
    {
        return Alloc(_name, _position, _rotation, null);
    }

    /// <summary>
    /// With _autoRecycle the object goes back to the pool after _lifeTime seconds.
    /// </summary>
    public GameObject Alloc(string _name, Vector3 _position, Quaternion _rotation, bool _autoRecycle, float _lifeTime)
    {
        GameObject go = Alloc(_name, _position, _rotation);
        if (_autoRecycle)
        {
            StartCoroutine(recycleLater(go, allocations[go], _lifeTime));
        }
        return go;
    }

    public GameObject Alloc(GameObject _prefab, Vector3 _position, Quaternion _rotation, Transform _parent)
    {
        return Alloc((object)_prefab, _position, _rotation, _parent);
    }

    public void Recycle(GameObject _go)
    {
        object pool;
        if (_go == null || recycled.Contains(_go))
        {
            return;
        }
        if (!owner.TryGetValue(_go, out pool))
        {
            Destroy(_go);
            return;
        }
        _go.SetActive(false);
        recycled.Add(_go);
        idle[pool].Push(_go);
    }

    private GameObject Alloc(object _pool, Vector3 _position, Quaternion _rotation, Transform _parent)
    {
        Stack<GameObject> stack;
        if (!idle.TryGetValue(_pool, out stack))
        {
            stack = new Stack<GameObject>();
            idle[_pool] = stack;
        }

        // Objects destroyed with their parent are skipped.
        GameObject go = null;
        while (go == null && stack.Count > 0)
        {
            go = stack.Pop();
        }

        if (go == null)
        {
            go = Instantiate(prefabOf(_pool), _position, _rotation, _parent);
            owner[go] = _pool;
            allocations[go] = 0;
        }
        recycled.Remove(go);
        go.transform.SetParent(_parent);
        go.transform.position = _position;
        go.transform.rotation = _rotation;
        go.SetActive(true);
        allocations[go]++;
        return go;
    }

    private GameObject prefabOf(object _pool)
    {
        if (!(_pool is string))
        {
            return (GameObject)_pool;
        }
        GameObject prefab = Resources.Load<GameObject>((string)_pool);
        if (prefab == null)
        {
            throw new System.ArgumentException("No pool named " + _pool);
        }
        return prefab;
    }

    IEnumerator recycleLater(GameObject _go, int _allocation, float _delay)
    {
        yield return new WaitForSeconds(_delay);
        if (_go != null && allocations[_go] == _allocation)
        {
            Recycle(_go);
        }
    }
}
