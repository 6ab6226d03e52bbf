using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of rows under this object, one clone of the template `item` per row, named item_0,
/// item_1, ... The owner gives the row count (OnGetItemCount) and fills each row (OnUpdateItem).
/// Rows left over from a longer list are hidden and reused.
/// </summary>
public class CUIListView : MonoBehaviour
{
    public GameObject item;

    public Action<int, GameObject> OnUpdateItem;
    public Func<int> OnGetItemCount;

    List<GameObject> item_list = new List<GameObject>();
    int count = 0;

    /// <summary>
    /// Builds the rows from the top.
    /// </summary>
    public void Init()
    {
        UpdateItems();
    }

    /// <summary>
    /// Builds the rows again from the top after the data changed.
    /// </summary>
    public void Reset()
    {
        UpdateItems();
    }

    /// <summary>
    /// Refills the rows after the data changed.
    /// </summary>
    public void Refresh()
    {
        UpdateItems();
    }

    /// <summary>
    /// Centres the row through the UICenterOnChild on this object or a parent, when there is one.
    /// </summary>
    public void SetFocusOnCenter(int index)
    {
        GameObject go = GetItem(index);
        UICenterOnChild center = GetComponentInParent<UICenterOnChild>();
        if (go != null && center != null)
            center.CenterOn(go.transform);
    }

    /// <summary>
    /// The row object of a data index, or null when there is no such row.
    /// </summary>
    public GameObject GetItem(int index)
    {
        if (index < 0 || index >= count)
            return null;
        return item_list[index];
    }

    void UpdateItems()
    {
        count = OnGetItemCount();

        while (item_list.Count < count)
        {
            GameObject go = (GameObject)Instantiate(item);
            go.name = string.Format("item_{0}", item_list.Count);
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            item_list.Add(go);
        }

        for (int i = 0; i < item_list.Count; i++)
        {
            item_list[i].SetActive(i < count);
            if (i < count)
                OnUpdateItem(i, item_list[i]);
        }
    }
}
