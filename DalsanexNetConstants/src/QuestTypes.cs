namespace Dalsanex.Net.Constants {
    /// <summary>
    /// The kinds of quest; a name is the Type of a quest row.
    /// </summary>
    public enum QuestTypes {
        Scenario,
        Event
    }
}
