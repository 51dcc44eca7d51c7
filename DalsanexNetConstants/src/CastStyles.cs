namespace Dalsanex.Net.Constants {
    /// <summary>
    /// How a skill reaches its targets. Instant, the default, hits on the clip's keys; the others
    /// fly a projectile to the target cell or to each hit cell.
    /// </summary>
    public enum CastStyles {
        Instant,
        SingleProjectile,
        MultiProjectile
    }
}
