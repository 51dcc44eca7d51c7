namespace Dalsanex.Net.Constants {
    /// <summary>
    /// Which character a chat speaker shows; None when the message does not say.
    /// </summary>
    public enum CharacterTypes {
        None
    }
}
