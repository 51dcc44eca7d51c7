namespace Dalsanex.Net.Constants {
    /// <summary>
    /// How another player moves: toward a target, stopped, or just spawned. MOVE is the older name
    /// of Target.
    /// </summary>
    public enum MovingTypes {
        Target,
        Stop,
        Spawn,
        MOVE = Target
    }
}
