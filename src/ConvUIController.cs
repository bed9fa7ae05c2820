using System;
using UnityEngine;

/// <summary>
/// The story dialogue before (phase 0) and after (phase 1) a race: shows the map's conversation
/// lines one per click, then closes and calls back. Without lines the callback runs at once.
/// </summary>
public class ConvUIController : GameCtrlBase
{
    private Conversation[] lines;
    private int index;
    private Action onEnd;

    public static void OpenConversation(GameObject parent, int mapId, int phase, Action onEnd)
    {
        Open(parent, LocalDataService.GetConversations(mapId, phase), onEnd);
    }

    protected static void Open(GameObject parent, Conversation[] lines, Action onEnd)
    {
        if (lines == null || lines.Length == 0)
        {
            if (onEnd != null)
            {
                onEnd();
            }
            return;
        }
        Array.Sort(lines, (a, b) => a.id.CompareTo(b.id));
        GameObject go = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainGameUI/ConversationUIPanel"));
        go.name = "ConversationUIPanel";
        ConvUIController ctrl = go.GetComponent<ConvUIController>();
        ctrl.lines = lines;
        ctrl.onEnd = onEnd;
        ctrl.Init();
    }

    protected override void Init()
    {
        index = 0;
        ShowLine();
        base.Init();
    }

    private void ShowLine()
    {
        Conversation line = lines[index];
        // Player lines are spoken by the player's driver.
        int roleId = line.isPlayer && GameManager.stRoleInfo != null ? GameManager.stRoleInfo.id : line.roleid;
        StRoleInfo role = roleId > 0 ? LocalDataService.GetStRoleById(roleId) : null;
        this["head"].Set("rolehead" + roleId);
        this["name"].Set(role != null ? role.name : "");
        this["content"].Set(line.content);
    }

    /// <summary>
    /// The player's click: the next line, or the end of the dialogue after the last one.
    /// </summary>
    public void Next()
    {
        if (lines == null)
        {
            return;
        }
        index++;
        if (index < lines.Length)
        {
            ShowLine();
            return;
        }
        lines = null;
        Destroy(gameObject);
        if (onEnd != null)
        {
            onEnd();
        }
    }

    void OnClick()
    {
        Next();
    }
}
