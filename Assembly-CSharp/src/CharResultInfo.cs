/*
 * Fills one result card for an actor. When a saved pre-quest status with the same CHARID exists,
 * setData animates the EXP bars from the saved EXP to the current EXP. It then shows the EXP
 * gained and any level-ups, and decides whether to show the max label. Without a saved status,
 * both bars are simply set to the actor's current fill with no animation. setData is a coroutine
 * that yields until the bar animation finishes, so a caller can wait on it.
 */
using UnityEngine;
using System.Collections;

public class CharResultInfo : MonoBehaviour 
{
    public CharIcon m_iconChar;
    public UIProgressBar m_prgsCur;
    public UIProgressBar m_prgsNext;
    public UILabel m_lblLvUp;
    public UILabel m_lblDesc;
    public UILabel m_lblMax;
    
    
    private CActor m_actor;
    private CStatus m_savStatus;
    
    private void Awake()
    {
        // The level-up label appears only through the level-up callback in setData.
        m_lblLvUp.gameObject.SetActive(false);
    }
    
    private void OnDestroy()
    {
    }

    public IEnumerator setData(CActor actor)
    {
        m_actor = actor;
        m_iconChar.SetActor(actor);
        m_lblDesc.text = string.Empty;
        m_lblMax.gameObject.SetActive(false);
        
        // The actor is matched by CHARID; the result is null when the actor has no saved status,
        // which selects the no-animation branch.
        m_savStatus = QuestManager.SaveStatus.Find (stat=>stat.CHARID==actor.Status.CHARID);
        if(m_savStatus != null)
        {
            int saveEXP = m_savStatus.EXP;
            int curlevel = LevelExpData.GetLvFromExp(saveEXP);
            var curLevelInfo = LevelExpData.GetData(curlevel);
            float curValue = (float)(saveEXP-curLevelInfo.MinExp) / (curLevelInfo.Exp-curLevelInfo.MinExp);
            m_prgsCur.value = curValue;
            m_prgsNext.value = curValue;
            
            int nextEXP = m_actor.Status.EXP;
            int nextLevel = LevelExpData.GetLvFromExp(nextEXP);
            var nextLevelInfo = LevelExpData.GetData(nextLevel);
            // nextValue keeps curValue when no level data is found for the new level, so the bar
            // fill does not change in that case.
            float nextValue = curValue;
            if(nextLevelInfo != null)
            {
                nextValue = (float)(nextEXP-nextLevelInfo.MinExp) / (nextLevelInfo.Exp-nextLevelInfo.MinExp);
            }
            // The level difference tells ShowProgressBar how many times the bars wrap; 0 means the
            // bars only move within the current level.
            int lvGap = nextLevel - curlevel;
            
            yield return new WaitForSeconds(0.3f);
            yield return StartCoroutine(UI_Utill.ShowProgressBar(this.gameObject, curValue, nextValue, lvGap, m_prgsCur, m_prgsNext, 
                                                                 (int gap)=>
            {
                m_lblLvUp.gameObject.SetActive(true);
                m_lblLvUp.text = LM.Tr("KEY_LevelUp")+"+"+gap;
                UI_Tweener.TweenScale(m_lblLvUp.gameObject, 0.6f, new Vector3(3,3,3), Vector3.one);
                AudioLive.PlayClip("UI_LvUp_Monster");
            },
                                                                 ()=>{
                // When the reached level is at or above the player level, a full bar is left full;
                // otherwise a full bar is reset to 0 for the next level.
                if (nextLevel >= PlayerHeros.Level)
                {
                    if (m_prgsCur.value == 1) m_prgsCur.value = 1;
                    if (m_prgsNext.value == 1) m_prgsNext.value = 1;
                }
                else
                {
                    if (m_prgsCur.value == 1) m_prgsCur.value = 0;
                    if (m_prgsNext.value == 1) m_prgsNext.value = 0;
                }
            }));
            
            // For example, a saved EXP of 150 and a current EXP of 230 gives "EXP +80".
            m_lblDesc.text = "EXP +"+(nextEXP-saveEXP);
            // The level derived from EXP is written back into the actor's status.
            m_actor.Status.LV = nextLevel;
            // The max label shows when the level exceeds the player level, or equals it with zero
            // gain and a bar above 0.99.
            if (m_actor.Status.LV > PlayerHeros.Level ||
                (m_actor.Status.LV == PlayerHeros.Level && (nextEXP-saveEXP) == 0 &&m_prgsNext.value > 0.99f))
            {
                // Max (상태 정리해서 봤을 때 exp 차이가 0)
                m_lblMax.gameObject.SetActive(true);
                UI_Tweener.TweenScale(m_lblMax.gameObject, 0.6f, new Vector3(3,3,3), Vector3.one);
            }
            else
            {
                m_lblMax.gameObject.SetActive(false);
            }
        }
        else
        {
            // In this branch the fill comes from the current EXP alone, as in the animated branch
            // but with no before and after.
            int curlevel = LevelExpData.GetLvFromExp(actor.Status.EXP);
            var curLevelInfo = LevelExpData.GetData(curlevel);
            float curValue = (float)(actor.Status.EXP-curLevelInfo.MinExp) / (curLevelInfo.Exp-curLevelInfo.MinExp);
            m_prgsCur.value = curValue;
            m_prgsNext.value = curValue;
            
            m_lblMax.gameObject.SetActive(false);
        }
        
        
        m_iconChar.SetActor(actor);
    }
}
