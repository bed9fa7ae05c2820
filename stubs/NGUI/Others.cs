// Stand-in for NGUI (input and buttons), plus the two other outside names the game uses: iTween and the Blur image effect.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // Set by the host when it simulates a touch; nothing sets them otherwise.
    public static GameObject selectedObject;
    public static RaycastHit lastHit;
}

public class UIButton : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public Color defaultColor = Color.white;
    public string normalSprite;

    public bool isEnabled
    {
        get { return enabled; }
        set { enabled = value; }
    }

    // A press on the button is SendMessage("OnClick") to its object.
    void OnClick()
    {
        if (isEnabled) EventDelegate.Execute(onClick);
    }
}

public class UIEventTrigger : MonoBehaviour
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick()
    {
        if (enabled) EventDelegate.Execute(onClick);
    }
}

public static class iTween
{
    // Nothing is drawn, so the shake is left out.
    public static void ShakePosition(GameObject target, Vector3 amount, float time) { }
}

// The camera's blur image effect: it keeps its settings only.
public class Blur : MonoBehaviour
{
    public float blurSize;
    public int downsample;
    public int blurIterations;
}
