/*
 * Plays the post-quest result sequence in two phases inside one coroutine, eShowCharExp. First the
 * account rank bars animate from the saved account EXP to the current EXP. Then one CharResultInfo
 * card is cloned into the grid for each non-null party member, and the cards are filled in turn.
 * The rank phase is skipped when m_rank is unassigned, and the character phase is skipped when
 * there is no party group. UI_EXPbarLoop runs alongside the bar animation to repeat the EXP sound,
 * and the completion callback stops it. curlevel and nextLevel are kept as fields so the level-up
 * callback can read them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharResult : MonoBehaviour 
{
    
    public UIGrid m_gridChar;
    public CharResultInfo m_charInfoTemplate;
    public GameObject m_rank;
    public UILabel m_lblAccountRank;
    public UILabel m_lblAccountEXP;
    public UIProgressBar m_prgsAccountCur;
    public UIProgressBar m_prgsAccountNext;

    public GameObject m_teamRoot;

    [ContextMenu("Test")]
    public virtual void Test()
    {
        StartCoroutine(eShowCharExp());
    }
    
    [HideInInspector]
    public int curlevel;
    [HideInInspector]
    public int nextLevel;

    private void Awake()
    {
        // The template stays hidden so that only its clones under the grid are ever shown.
        m_charInfoTemplate.gameObject.SetActive(false);

        if (m_rank != null) {
            // The rank panel stays hidden until eShowCharExp fades it in.
            m_rank.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
    }

    public IEnumerator eShowCharExp()
    {
        // 랭크
        if (m_rank != null)
        {
            int saveEXP = QuestManager.SaveAccountEXP;
            int nextEXP = PlayerHeros.EXP;
            curlevel = AccountLevelExpData.GetLvFromExp(saveEXP);
            var curLevelInfo = AccountLevelExpData.GetData(curlevel);
            
            // This is the fraction of the current level's span already filled: with MinExp 100,
            // Exp 200 and a saved 150 it gives 0.5. Both bars start at this value, so only the
            // gain animates.
            float curValue = (float)(saveEXP-curLevelInfo.MinExp) / (curLevelInfo.Exp-curLevelInfo.MinExp);
            m_prgsAccountCur.value = curValue;
            m_prgsAccountNext.value = curValue;
            
            m_rank.gameObject.SetActive(true);
            UI_Tweener.TweenAlpha(m_rank.gameObject, 0.4f, 0, 1);
            yield return new WaitForSeconds (0.4f);
            
            
            // The level comes from the live account EXP. lvGap is how many level-ups the bars pass
            // through, so going from level 3 to 5 gives 2.
            nextLevel = AccountLevelExpData.GetLvFromExp(nextEXP);
            var nextLevelInfo = AccountLevelExpData.GetData(nextLevel);
            float nextValue = (float)(nextEXP-nextLevelInfo.MinExp) / (nextLevelInfo.Exp-nextLevelInfo.MinExp);
            int lvGap = nextLevel - curlevel;
            
            m_lblAccountRank.text = curlevel.ToString();
            // The handle is kept so the completion callback can stop the repeating EXP sound.
            var loop = StartCoroutine(UI_EXPbarLoop());
            m_lblAccountEXP.text = (PlayerHeros.EXP - nextLevelInfo.MinExp).ToString() + "/" + (nextLevelInfo.Exp - nextLevelInfo.MinExp).ToString();
            yield return StartCoroutine(UI_Utill.ShowProgressBar(this.gameObject, curValue, nextValue, lvGap, m_prgsAccountCur, m_prgsAccountNext, 
                                                                 (int gap)=>
            {
                // The rank label shows the starting level plus the gap value that ShowProgressBar
                // passes in, with a scale pop and a sound.
                m_lblAccountRank.text = (curlevel + gap).ToString();
                UI_Tweener.TweenScale(m_lblAccountRank.gameObject, 0.6f, new Vector3(3,3,3), Vector3.one);
                AudioLive.PlayClip("UI_LvUp_Monster");
            },
                                                                 ()=>{
                // Unless the max level has been reached, a full bar is reset to empty; at max
                // level it stays full.
                if(nextLevel != AccountLevelExpData.GetMaxLv())
                {
                    if(m_prgsAccountCur.value == 1) m_prgsAccountCur.value = 0;
                    if (m_prgsAccountNext.value == 1) m_prgsAccountNext.value = 0;
                }
                
                // Stops UI_EXPbarLoop, which never ends by itself, once the bar animation
                // completes.
                StopCoroutine(loop);
            }));
        }
        
        // 캐릭터
        if (PlayerHeros.partyGroup != null)
        {
            List<CActor> lstActor = new List<CActor>();
            
            // lstActor is filled in the same loop that creates the clones, so index i below pairs
            // the i-th card with the i-th non-null member.
            for (int i = 0; i < PlayerHeros.partyGroup.Members.Length; ++i)
            {
                CActor actor = PlayerHeros.partyGroup.Members[i];
                
                if (actor == null) {
                    continue;
                }
                
                lstActor.Add(actor);
                
                var child = NGUITools.AddChild(m_gridChar.gameObject, m_charInfoTemplate.gameObject);
                // Clones start inactive and are switched on one by one after the grid is laid out.
                child.gameObject.SetActive(false);
            }
            
            yield return null;
            m_gridChar.Reposition();
            
            // This pause comes before the first card appears.
            yield return new WaitForSeconds(0.8f);
            
            var lst = m_gridChar.GetChildList();
            
            for (int i = 0; i < lst.Count; ++i)
            {
                lst[i].gameObject.SetActive(true);
                
                CharResultInfo cInfo = lst[i].gameObject.GetComponent<CharResultInfo>();
                
                // Only the last card's coroutine is awaited. The earlier cards run concurrently,
                // each started one frame apart, so eShowCharExp finishes when the last card
                // finishes.
                if (i == lst.Count-1) {
                    yield return StartCoroutine(cInfo.setData(lstActor[i]));
                }
                else {
                    StartCoroutine(cInfo.setData(lstActor[i]));
                }
                yield return null;
            }
        }
        
    }

    public IEnumerator UI_EXPbarLoop()
    {
        while (true)
        {
            // Replays the EXP sound every 0.1 seconds until the coroutine is stopped from outside.
            AudioLive.PlayFxMusic("UI_EXPbar", false);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
