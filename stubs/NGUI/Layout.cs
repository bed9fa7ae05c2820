// Stand-in for NGUI: the grid sets its shown children in a row; the scroll view only marks the object.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    // The game sets it to have the grid lay out on its next frame.
    public bool repositionNow;

    // The space between two children; there is no art to size the cells from.
    const float Spacing = 100f;

    void Update()
    {
        if (!repositionNow) return;
        repositionNow = false;
        Reposition();
    }

    // Every shown child, in child order, goes one spacing to the right of the one before.
    public void Reposition()
    {
        int shown = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeSelf) continue;
            child.localPosition = new Vector3(Spacing * shown++, 0f, child.localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
}
