namespace Script
{
    /// <summary>
    /// The dummy points of a model, named as their "&lt;name&gt;_dummy" nodes.
    /// </summary>
    public enum DummyType
    {
        body,
        head,
    }
}
