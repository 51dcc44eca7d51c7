/*
 * Moves its object back to the Character layer once "FinishSkillDimmed" is dispatched, then
 * unregisters and removes itself.
 */
using UnityEngine;

public class SkillVisualLayerController : MonoBehaviour
{
    void Start()
    {
        EventManager.addEventListener("FinishSkillDimmed", OnEvent);
    }

    void OnEvent(ZEvent z)
    {
        if (this == null)
        {
            return;
        }

        EventManager.removeEventListener(z);
        UI_Utill.ChangeAllLayerMask(gameObject, LayerMask.NameToLayer("Character"));
        Destroy(this);
    }
}
