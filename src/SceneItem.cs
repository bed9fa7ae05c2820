using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named object under a screen (GameCtrlBase's indexer); Set applies a value to the widget it
/// carries. Only the click-list overload is declared here, the others in SceneItemBase: C# looks at
/// a base class's methods only when none of the derived class's fits, so Set(null) means this one
/// (with all overloads in one class it would be ambiguous).
/// </summary>
public class SceneItem : SceneItemBase
{
    public SceneItem(Component target)
    {
        this.target = target;
    }

    /// <summary>Replaces the button's click callbacks; null clears them.</summary>
    public void Set(List<EventDelegate> value)
    {
        target.GetComponent<UIButton>().onClick = value ?? new List<EventDelegate>();
    }
}
