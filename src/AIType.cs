/// <summary>
/// How an AI car drives against the player (CarAICtrl.UpdateAICarSpeed); Null for cars without
/// AI behaviour (the player's car, traffic).
/// </summary>
public enum AIType
{
    Null,
    Normal,
    Crash,
    Racing,
    Chase
}
