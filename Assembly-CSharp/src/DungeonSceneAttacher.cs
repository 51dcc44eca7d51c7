/*
 * Chooses the dungeon scene script at load time. Awake adds DungeonScene or TutorialDungeonScene,
 * based on the static DungeonSceneScriptType, and then removes itself. The type must therefore be
 * set before the scene loads.
 */
using UnityEngine;

public class DungeonSceneAttacher : Scene
{
    public enum Type
    {
        DungeonScene,   // 던전 씬
        TutorialScene,  // 튜토리얼 씬
    }

    public static Type DungeonSceneScriptType = Type.DungeonScene;

    // =========================================================================
    // MonoBihaviour Functions
    // =========================================================================

    void Awake()
    {
        if( DungeonSceneScriptType == Type.DungeonScene )
            gameObject.AddComponent<DungeonScene>();
        else
            gameObject.AddComponent<TutorialDungeonScene>();

        Destroy(this);
    }

}
