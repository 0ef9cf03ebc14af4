// Stand-in for the scroll-snap UI lists: a list moves to centre an item and says which item it snapped to.
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScrollSnapLayoutGroup : MonoBehaviour
{
    public List<GameObject> items = new List<GameObject>();
    public event Action<GameObject> OnSelect;

    public void MoveTo(GameObject item)
    {
        transform.localPosition = new Vector3(-item.transform.localPosition.x, transform.localPosition.y, 0);
        OnSelect?.Invoke(item);
    }
}

public class ScrollRectSnap : MonoBehaviour
{
    public GameObject[] items;
    public Vector2 padding;
}
