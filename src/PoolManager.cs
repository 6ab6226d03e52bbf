using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clones of the template `item` kept under this object. GetObject reuses an inactive clone
/// before making a new one; the caller names it if it needs a name.
/// </summary>
public class PoolManager : MonoBehaviour
{
    public GameObject item;

    List<GameObject> pool = new List<GameObject>();

    public GameObject GetObject(bool is_active)
    {
        GameObject go = pool.Find(a => a.activeSelf == false);
        if (go == null)
        {
            go = (GameObject)Instantiate(item);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            pool.Add(go);
        }
        go.SetActive(is_active);
        return go;
    }

    public void DeActive(GameObject go)
    {
        go.SetActive(false);
    }

    public void DeActiveAll()
    {
        for (int i = 0; i < pool.Count; i++)
            pool[i].SetActive(false);
    }

    public List<GameObject> GetActiveList()
    {
        return pool.FindAll(a => a.activeSelf);
    }
}
