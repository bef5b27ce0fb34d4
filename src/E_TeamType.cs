/// <summary>
/// Side of an actor, or of the ball's holder. None and Neutral are the same value, the default: a
/// loose ball belongs to no team.
/// </summary>
public enum E_TeamType
{
    None,
    Neutral = None,
    Player,
    Enmey,
}
