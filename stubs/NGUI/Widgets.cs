// Stand-in for NGUI: widgets keep the values the game sets on them; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;

    public override float alpha
    {
        get { return color.a; }
        set { color = new Color(color.r, color.g, color.b, value); }
    }

    // No atlas or texture here: the size stays as set.
    public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public string text = "";
    public int spacingX;
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = value < 0f ? 0f : value > 1f ? 1f : value; }
    }
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
}

public class UIPanel : UIRect
{
    public int depth;
    public Vector2 clipOffset;
    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = value < 0f ? 0f : value > 1f ? 1f : value; }
    }
}
