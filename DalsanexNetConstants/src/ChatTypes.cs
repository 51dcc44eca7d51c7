namespace Dalsanex.Net.Constants {
    /// <summary>
    /// The kind of a chat message; Command carries a cheat or system command, not text.
    /// </summary>
    public enum ChatTypes {
        Command,
        CHAT_CHAT,
        CHAT_TALK,
        CHAT_PARTY,
        CHAT_WHISPER,
        CHAT_SYSTEM,
        CHAT_DONATE
    }
}
