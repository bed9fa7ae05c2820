using System;
using UnityEngine;

/// <summary>
/// The dialogue after a lost race: the map's conversation lines of state 2, one per click, then
/// the callback.
/// </summary>
public class FailedConvUIController : ConvUIController
{
    public static void OpenConversation(GameObject parent, StMapInfo map, Action onEnd)
    {
        Open(parent, LocalDataService.GetConversations(map.id, 2), onEnd);
    }
}
