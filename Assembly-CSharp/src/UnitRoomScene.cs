using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The 3-D room the team stands in on the team screen (MyInfo): one spawn point per team slot and
/// a view that turns to face each team. It is made on demand and destroyed when the screen closes.
/// </summary>
public class UnitRoomScene : MonoBehaviour
{
	public static UnitRoomScene Instance = null;

	const string PATH = "Prefabs/In_Asset/UnitRoom/UnitRoomScene";
	// The view turns a quarter for each team (A to D).
	const float TEAM_ANGLE = 90f;
	const float ROTATE_TIME = 0.3f;

	public Transform[] m_TeamPos = new Transform[0];
	// What the room's camera is fixed to; turning it shows another team's side.
	public Transform m_ViewRoot;

	Coroutine m_coRotate;

	/// <summary>
	/// Runs onExist once the room is there: at once when it is, else after it has loaded.
	/// </summary>
	public static void ExistCheckAndAction(Action onExist)
	{
		if (Instance != null)
		{
			onExist();
			return;
		}

		ResourceDB.GetInstanceAsync(PATH, (go) =>
		{
			if (go == null)
			{
				A2X.LogError("UnitRoomScene : no room " + PATH);
				return;
			}
			go.name = "UnitRoomScene";
			if (go.GetComponent<UnitRoomScene>() == null)
				go.AddComponent<UnitRoomScene>();
			onExist();
		}, Vector3.zero, Quaternion.identity, null);
	}

	public static void Show(bool isShow)
	{
		if (Instance != null)
			Instance.gameObject.SetActive(isShow);
	}

	// The team view has closed: the room goes, and the hero, hidden with its team as the view closed,
	// stands in the lobby again.
	public static void DestroyRoom()
	{
		if (Instance == null)
			return;
		Destroy(Instance.gameObject);
		Instance = null;
		if (PlayerHeros.Player != null)
			PlayerHeros.Player.SetActive(true);
	}

	/// <summary>
	/// Where team slot index (0-based) stands; a room without that spawn point puts it at its origin.
	/// </summary>
	public static Transform GetPos(int index)
	{
		if (index < Instance.m_TeamPos.Length && Instance.m_TeamPos[index] != null)
			return Instance.m_TeamPos[index];
		return Instance.transform;
	}

	void Awake()
	{
		Instance = this;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Turns the view to team index (0-based), then runs onDone.
	/// </summary>
	public void SetViewRotation(int index, Action onDone)
	{
		if (m_coRotate != null)
			StopCoroutine(m_coRotate);
		m_coRotate = StartCoroutine(eRotate(Quaternion.Euler(0f, index * TEAM_ANGLE, 0f), onDone));
	}

	IEnumerator eRotate(Quaternion to, Action onDone)
	{
		Quaternion from = m_ViewRoot.localRotation;
		for (float t = 0f; t < ROTATE_TIME; t += Time.deltaTime)
		{
			m_ViewRoot.localRotation = Quaternion.Slerp(from, to, t / ROTATE_TIME);
			yield return null;
		}
		m_ViewRoot.localRotation = to;
		m_coRotate = null;
		if (onDone != null)
			onDone();
	}
}
