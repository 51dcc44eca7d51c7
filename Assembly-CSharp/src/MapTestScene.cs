/*
 * Test scene for walking a map: Awake runs the base Initialize, whose InitScene finds the TestMap
 * root, readies the player, and starts player control and the camera.
 */
using UnityEngine;

public class MapTestScene : Scene
{
    private void Awake()
    {
        Initialize();
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
        A2X.Log("LobbyPomeloDisconnect!!! ");
        _lobyySceneRoot = null;
    }

    static public GameObject _lobyySceneRoot;

    protected override void InitScene()
    {
        _lobyySceneRoot = GameObject.Find("TestMap");
        // When TestMap has children, its first child is kept as the root instead; OnDisable clears
        // it.
        if (_lobyySceneRoot.transform.childCount > 0)
            _lobyySceneRoot = _lobyySceneRoot.transform.GetChild(0).gameObject;

        PlayerHeros.Prepare();
        PlayerHeros.Player.SetActive(true);
        PlayerControlManager.onTarget = PlayerHeros.Player;
        PlayerControlManager.StartControl();

        var scene = GameObject.Find("SceneMain").GetComponent<SceneSetting>();
        PlayerControlManager.StartCameraView(scene);
    }
}
