using System;
using System.Collections;
using fastJSON;
using UnityEngine;

// Runs the tutorials of TutorialData, one at a time, and records on the account those done: the main
// tutorial's last step and the event tutorials' names.
public class TutorialManager : MonoSingleton<TutorialManager>
{
	// SaveTutorial's name for the end of the whole main tutorial.
	const string MAIN_TUTORIAL_COMPLETE = "MainTutorialComplete";
	const string EVENT_TAG = "tutorial";

	// The player chose to play without tutorials: only forced starts run.
	public static bool IsTutorialSkip = false;
	// A test run from the debug menu: what is done is not saved on the server.
	public static bool _isDebug = false;
	public static bool _isTestScript = false;
	// Tutorial boxes and pictures go on by themselves.
	public static bool _autoClickForTest = false;
	// The PK of the tutorial running, TutorialType.None when none.
	public static int _curType = TutorialType.None;

	static TutorialInfo ms_Running;
	static Coroutine ms_coRun;
	// The event a WaitEvent step is waiting for.
	static string ms_WaitingEvent;

	public void init()
	{
		Stop();
		TutorialData.CreateFromFile(true);
	}

	// Starts the event tutorial of that name. Unless isForce, a tutorial already done, one while
	// another runs, or any while the player skips tutorials doesn't start.
	public static void TutorialStart(string name, bool isForce)
	{
		Begin(TutorialData.GetData(name), isForce);
	}

	// Starts the main tutorial step of that number.
	public static void TutorialStart(int id, bool isForce)
	{
		Begin(TutorialData.GetData(id), isForce);
	}

	// Starts the main tutorial step after doneStep, the last one done; false when there is none.
	public static bool NextTutorialStart(int doneStep)
	{
		TutorialInfo done = TutorialData.GetData(doneStep);
		if (done == null || done.Next == 0)
			return false;
		TutorialStart(done.Next, true);
		return true;
	}

	public static bool isCompleteEventTutorial(string name)
	{
		return PlayerHeros.Account.tutorialOption.eventTutorials.Contains(name);
	}

	public static bool isMainTutorialInprogress()
	{
		return ms_Running != null && ms_Running.Type == "Main";
	}

	// Stops the tutorial running, taking its picture off the screen.
	public static void Stop()
	{
		if (ms_coRun != null)
			instance.StopCoroutine(ms_coRun);
		if (ms_WaitingEvent != null)
			EventManager.removeEventListenerByTag(ms_WaitingEvent, EVENT_TAG);
		UI_Utill.Destroy<TutorialImage>(false);
		ms_coRun = null;
		ms_Running = null;
		ms_WaitingEvent = null;
		_curType = TutorialType.None;
	}

	// Waits until eventName is dispatched; the listener goes with tag.
	public static IEnumerator WaitEvent(string eventName, string tag)
	{
		bool isDispatched = false;
		EventManager.addEventListener(eventName, delegate (ZEvent e)
		{
			EventManager.removeEventListener(e);
			isDispatched = true;
		}, tag);
		while (!isDispatched)
			yield return null;
	}

	// Records on the account mainStep as the main tutorial's last step done and name as a tutorial
	// done (MainTutorialComplete: the whole main tutorial), then saves the record on the server.
	public void SaveTutorial(int mainStep, string name, Action<int, JsonData> onSave)
	{
		AccountInfo.TutorialOption option = PlayerHeros.Account.tutorialOption;
		if (name == MAIN_TUTORIAL_COMPLETE)
		{
			option.currMainTutorial = AccountInfo.MAIN_TUTORIAL_COMPLETE;
		}
		else
		{
			if (mainStep > 0)
				option.currMainTutorial = mainStep;
			if (!string.IsNullOrEmpty(name) && !option.eventTutorials.Contains(name))
				option.eventTutorials.Add(name);
		}

		if (_isDebug)
		{
			if (onSave != null)
				onSave(0, null);
			return;
		}
		ClientNet.webServer.REQ_TutorialUpdate(onSave);
	}

	static void Begin(TutorialInfo info, bool isForce)
	{
		if (info == null)
		{
			A2X.LogError("TutorialStart : no tutorial");
			return;
		}
		if (!isForce && (IsTutorialSkip || ms_Running != null || IsDone(info)))
			return;

		Stop();
		ms_Running = info;
		_curType = info.PK;
		ms_coRun = instance.StartCoroutine(instance.Run(info));
	}

	static bool IsDone(TutorialInfo info)
	{
		if (info.Type == "Main")
			return PlayerHeros.Account.tutorialOption.currMainTutorial >= info.PK;
		return isCompleteEventTutorial(info.Id);
	}

	IEnumerator Run(TutorialInfo info)
	{
		A2X.Log("Tutorial start : " + info.Id);
		foreach (TutorialInfo.Step step in info.Steps)
			yield return RunStep(step);

		ms_coRun = null;
		ms_Running = null;
		_curType = TutorialType.None;

		// Before the character exists (charCreate) there is no account to record it on.
		if (PlayerHeros.Account == null)
			yield break;

		if (info.Type != "Main")
		{
			SaveTutorial(0, info.Id, null);
		}
		else if (info.Next == 0)
		{
			SaveTutorial(0, MAIN_TUTORIAL_COMPLETE, null);
		}
		else
		{
			SaveTutorial(info.PK, null, (rcode, data) =>
			{
				if (rcode == 0)
					TutorialStart(info.Next, true);
			});
		}
	}

	IEnumerator RunStep(TutorialInfo.Step step)
	{
		switch (step.Action)
		{
			case "Message":
				bool isOk = false;
				PopTitleMsgBox box = PopTitleMsgBox.Pop(string.Empty, step.Text, PopTitleMsgBox.MT_OK, (o) => isOk = true);
				if (_autoClickForTest)
					DelayedCall.delayCall(0.3f, () => { if (box != null) box.OnOK(); });
				while (!isOk)
					yield return null;
				break;

			case "Image":
				bool isClosed = false;
				TutorialImage image = TutorialImage.Pop(step.Value, step.Text, () => isClosed = true);
				if (_autoClickForTest)
					DelayedCall.delayCall(0.3f, () => { if (image != null) image.OnClick(); });
				while (!isClosed)
					yield return null;
				break;

			case "WaitEvent":
				ms_WaitingEvent = step.Value;
				yield return WaitEvent(step.Value, EVENT_TAG);
				ms_WaitingEvent = null;
				break;

			case "LoadScene":
				AutoFade.LoadLevelWithLoadingScene(step.Value, 0, 1, 0, Color.black);
				break;

			default:
				A2X.LogError("Tutorial unknown step : " + step.Action);
				break;
		}
	}
}
