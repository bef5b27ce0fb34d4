/// <summary>
/// Who controls an actor. Ai, AI and Computer are one value, the default: ArrowItem prompts the
/// player to protect a team mate holding the ball (default type) and to dunk when MyPlayer holds it.
/// </summary>
public enum E_ActorType
{
    Ai,
    AI = Ai,
    Computer = Ai,
    MyPlayer,
}
