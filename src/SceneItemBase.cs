using UnityEngine;

/// <summary>
/// SceneItem's target and its Set overloads but the click-list one (see SceneItem for why).
/// </summary>
public class SceneItemBase
{
    public Component target;

    /// <summary>The scroll view that drags on this item scroll.</summary>
    public UIScrollView scrollView;

    /// <summary>True when the object already has a T (GetComponent adds one on a placeholder).</summary>
    protected bool Has<T>() where T : Component
    {
        return target.GetComponents<T>().Length > 0;
    }

    /// <summary>A label's text, else a sprite's name; an object with neither gets a label.</summary>
    public void Set(string value)
    {
        if (!Has<UILabel>() && Has<UISprite>())
            target.GetComponent<UISprite>().spriteName = value;
        else
            target.GetComponent<UILabel>().text = value;
    }

    public void Set(bool value)
    {
        target.gameObject.SetActive(value);
    }

    /// <summary>A number on a label, or the width of a sprite (a bar's length).</summary>
    public void Set(int value)
    {
        if (!Has<UILabel>() && Has<UISprite>())
            target.GetComponent<UISprite>().width = value;
        else
            target.GetComponent<UILabel>().text = value.ToString();
    }

    /// <summary>A 0..1 ratio: the sprite's fill.</summary>
    public void Set(float value)
    {
        target.GetComponent<UISprite>().fillAmount = value;
    }

    /// <summary>The colour of the object's widgets (a label when it has none), and of its button.</summary>
    public void Set(Color value)
    {
        UIWidget[] widgets = target.GetComponents<UIWidget>();
        if (widgets.Length == 0)
            widgets = new UIWidget[] { target.GetComponent<UILabel>() };
        foreach (UIWidget widget in widgets)
            widget.color = value;
        if (Has<UIButton>())
            target.GetComponent<UIButton>().defaultColor = value;
    }

    public void Set(Vector3 value)
    {
        target.transform.localPosition = value;
    }

    /// <summary>The panel's clip offset (callers move the panel by the opposite amount).</summary>
    public void Set(Vector2 value)
    {
        target.GetComponent<UIPanel>().clipOffset = value;
    }

    public void Set(UIScrollView value)
    {
        scrollView = value;
    }

    public void Set(Sprite value)
    {
        target.GetComponent<UI2DSprite>().sprite2D = value;
    }
}
