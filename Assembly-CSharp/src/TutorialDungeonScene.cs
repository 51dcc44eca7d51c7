/// <summary>
/// The dungeon scene of the tutorial (DungeonSceneAttacher's TutorialScene type); it plays as the dungeon does.
/// </summary>
public class TutorialDungeonScene : DungeonScene
{
}
