namespace Script
{
    /// <summary>
    /// Which animation event key an effect plays on; AnimEvent means on the clip's own event.
    /// </summary>
    public enum CastType
    {
        Attack,
        Target,
        Hit,
        Sound,
        AnimEvent,
    }
}
