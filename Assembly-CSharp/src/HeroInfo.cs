using System.Collections.Generic;

/// <summary>
/// A HeroData row: one per hero job.
/// </summary>
public class HeroInfo : GameInfo
{
    public string JobId;
    public string BasicSkillId;
    public string BasicSkillAni;
    public List<string> SceneAni;    // poses played before a skill

    // Run by HeroData.AllLoadAfterPrepareData once every table is loaded; nothing to derive yet.
    public void PrepareData()
    {
    }
}
