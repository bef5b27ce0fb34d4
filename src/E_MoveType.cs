/// <summary>
/// Movement state of an actor. In a frontal clash the higher state wins (BumpController.OnBump);
/// only Idle, Hold, Runing and Sprinting can clash, so a runner beats the ball holder (and can steal
/// the ball) and a sprinter beats a runner. The default (0) is no state, so a new actor's first
/// Idle is a change that lets it move (BumpController.OnStateChanged).
/// </summary>
public enum E_MoveType
{
    Idle = 1,
    Hold,
    Runing,
    Sprinting,
    Shot,
    Dunk,
    Bump,
    Fly,
    Win,
    Lose,
}
