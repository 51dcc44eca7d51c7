using System.Collections;

/// <summary>
/// One state of an actor's state machine: a routine the actor runs until the state changes.
/// </summary>
public delegate IEnumerator StateDelegator();
