using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every screen and car controller. this["name"] gives the named object under the screen as
/// a SceneItem; items are kept in onSceneItems in the order they are first asked for.
/// </summary>
public class GameCtrlBase : MonoBehaviour
{
    public List<KeyValuePair<string, SceneItem>> onSceneItems = new List<KeyValuePair<string, SceneItem>>();

    public Action onClose;

    public Action onDismiss;

    public SceneItem this[string key]
    {
        get
        {
            int index = onSceneItems.FindIndex(pair => pair.Key == key);
            // A cached item whose object was destroyed is looked up again in the same place.
            if (index >= 0 && onSceneItems[index].Value.target != null)
                return onSceneItems[index].Value;
            SceneItem item = new SceneItem(transform.Find(key));
            if (index >= 0)
                onSceneItems[index] = new KeyValuePair<string, SceneItem>(key, item);
            else
                onSceneItems.Add(new KeyValuePair<string, SceneItem>(key, item));
            return item;
        }
    }

    protected virtual void Init()
    {
    }

    /// <summary>
    /// Runs onClose, then destroys the screen.
    /// </summary>
    public virtual void Close()
    {
        if (onClose != null)
            onClose();
        Destroy(gameObject);
    }

    /// <summary>
    /// Called when another panel replaces this one (UIManager.ChangePanel); runs onDismiss.
    /// </summary>
    public void Dismiss()
    {
        if (onDismiss != null)
            onDismiss();
    }
}
