/*
 * Instantiates a model prefab by id and makes it a CViewerModel component that remembers that id.
 * The sync and async creators follow the same steps: rename to model, hide an Indicate child,
 * optionally parent, reset local rotation, add the component, and index its dummy transforms.
 * DetachCostume reloads the remembered id through ChangeActorModel, so the model set up here is
 * what removing a costume returns to.
 */
using System;
using UnityEngine;

public class CViewerModel : CActorModel
{
    private string m_ViewerId;
	
    public CViewerModel()
    {
    }
	
    /// <summary>
    /// Logs and returns null when no instance is produced; with a null parent the object is left
    /// unparented.
    /// </summary>
    public static CViewerModel CreateActorModel(string id, GameObject parent = null)
    {
        GameObject gameObject = ResourceDB.GetInstance(id, Vector3.zero, Quaternion.identity, null);
        if (gameObject == null)
        {
            A2X.Log("Can't find resoure : " + id);
            return null;
        }
        gameObject.name = "model";
        Transform transform = gameObject.transform.FindChild("Indicate");
        if (transform != null)
        {
            transform.gameObject.SetActive(false);
        }
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        // Rotation is reset after parenting, so it becomes identity relative to the new parent.
        gameObject.transform.localRotation = Quaternion.identity;
        CViewerModel cViewerModel = gameObject.AddComponent<CViewerModel>();
        // Dummies are indexed only once the component exists, since m_Dummys belongs to it.
        cViewerModel.m_Dummys.FindDummysInObject(cViewerModel.transform);
        cViewerModel.m_ViewerId = id;
        return cViewerModel;
    }
	
    /// <summary>
    /// The callback receives the GameObject rather than the component, and null when loading fails.
    /// </summary>
    public static void CreateActorModelAsync(string id, Action<GameObject> onAsyncLoad, GameObject parent = null)
    {
        ResourceDB.GetInstanceAsync(id, delegate(GameObject go)
            {
                if (go == null)
                {
                    A2X.Log("Can't find resoure : " + id);
                    onAsyncLoad(null);
                } else
                {
                    go.name = "model";
                    Transform transform = go.transform.FindChild("Indicate");
                    if (transform != null)
                    {
                        transform.gameObject.SetActive(false);
                    }
                    if (parent != null)
                    {
                        go.transform.parent = parent.transform;
                    }
                    go.transform.localRotation = Quaternion.identity;
                    CViewerModel cViewerModel = go.AddComponent<CViewerModel>();
                    cViewerModel.m_Dummys.FindDummysInObject(cViewerModel.transform);
                    cViewerModel.m_ViewerId = id;
                    onAsyncLoad(go);
                }
            }, Vector3.zero, Quaternion.identity, null);
    }
	
    public override void DetachCostume(CFeature feature = null)
    {
        ChangeActorModel(this.m_ViewerId);
    }
}
