/*
 * Pops up a single shared menu for a tapped actor, with info, whisper and add-friend buttons.
 * Create checks the target, builds the menu prefab once and reuses the static Instance for later
 * calls. SetTarget places the menu at the actor's on-screen body position and replays the slide-in
 * tweens. LostTarget hides the menu when the shown actor goes away, and every button press also
 * hides it.
 */
using UnityEngine;

public class CharMenu : MonoBehaviour {

    private static CharMenu Instance = null;
    private CActor target;

    public UITweener[] m_MoveTweens;
    public UILabel m_TargetName;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public static void Create(GameObject targetGo)
    {
        if (targetGo == null)
            return;

        var objStatusCtrl = targetGo.GetComponent<CActor>();
        if (objStatusCtrl == null)
            return;

        // Actors whose displayed name is "???" get no menu.
        if (objStatusCtrl.Status.NAME == "???")
            return;

        // The prefab is created only the first time. Later calls reuse it even when it is
        // inactive, because SetTarget reactivates it.
        if (Instance == null)
        {
            GameObject newObj = NGUIScene.AddChild("Prefabs/In_Asset/UI/Common/CharMenu", true);
            Instance = newObj.GetComponent<CharMenu>();
        }

        Instance.SetTarget(objStatusCtrl);
    }

    private void SetTarget(CActor targetActor)
    {
        target = targetActor;
        gameObject.SetActive(true);

        transform.position = target.GetBodyPosToScreen();

        // Each tween is rewound before it plays, so reopening the menu replays the animation from
        // the start instead of staying at the end pose.
        foreach(UITweener tw in m_MoveTweens)
        {
            tw.ResetToBeginning();
            tw.PlayForward();
        }

        m_TargetName.text = target.Status.NAME;
    }

    /// <summary>
    /// Hides the menu only when it is open, a target is set, and that target's USN equals the given
    /// one. An empty or null USN changes nothing.
    /// </summary>
    public static void LostTarget(string targetUSN)
    {
        if (Instance == null || Instance.target == null)
            return;

        if (!Instance.gameObject.activeSelf)
            return;

        if (string.IsNullOrEmpty(targetUSN))
            return;

        if (Instance.target.Status.USN == targetUSN)
        {
            Instance.gameObject.SetActive(false);
        }
    }

    public void OnPress(string Name)
    {
        if (Name == "Btn_Info")
        {
            OnClick_CharInfo();
            Instance.gameObject.SetActive(false);
        }
        else if (Name == "Btn_Whisper")
        {
            if (target == null)
                return;

            ChatDialog._instance.ChangeWisperMode(target.Status.NAME);
            Instance.gameObject.SetActive(false);
        }
        else
        {
            OnClick_AddFriend();
            Instance.gameObject.SetActive(false);
        }
    }

    public void OnClick_CharInfo()
    {
        if (target == null)
            return;

        // The second argument is true only while a party room panel exists.
        if (PartyRoomPanel.Instance == null)
            PopOtherInfo.Pop(target.Status.USN, false );
        else
            PopOtherInfo.Pop(target.Status.USN, true );
    }

    public void OnClick_AddFriend()
    {
        if (target == null)
            return;

        // An actor who is already followed gets a notice, and no new follow request is sent.
        if (FriendManager.isFollow(target.Status.USN))
        {
            popSmallNotice.Pop(LM.Tr("KEY_AlreadyRequest"), 2.0f);
        }
        else
        {
            // After the follow call completes, the follow list is requested again, and only its
            // callback shows the success notice.
            FriendManager.Follow(target.Status.USN, delegate ()
            {
                // 그냥 어차피 리스트 한번 갱신해줌.
                FriendManager.RequestFollowList(1, false, delegate ()
                {
                    popSmallNotice.Pop(LM.Tr("KEY_ResultAddFriend"), 2.0f);
                });
            });
        }
    }
}
