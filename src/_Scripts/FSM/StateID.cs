namespace _Scripts.FSM {

    /// <summary>
    /// AI state ids. Team.csv aiGroup cells hold these numbers, so the values must stay fixed;
    /// None (0) keeps the current state.
    /// </summary>
    public enum StateID {
        None = 0,
        AttackBumpNearest = 1,
        AttackDodge = 2,
        AttackOrbit = 3,
        AttackShot = 4,
        DefendHolder = 5,
        DefendShot = 6,
        ToBall = 7,
        GoAndDodge = 8,
    }
}
