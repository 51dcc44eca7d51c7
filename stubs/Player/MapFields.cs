// Part of the Unity player stand-in: the field content of a map scene that the field's code looks up, as the scene
// would hold it. Dungeon_0101's "Function_Object" holds its trigger objects (m_Index = the object_id of maps.json),
// each with a trigger collider that the hero's body walks into; the field holds a spear trap (m_Trap_Id = a traps id).
// The hero stands at the field's origin facing +z: `send Player MoveBack -1` walks it one step on, to the next
// object every second step (guide, stone button, gate, lever); the portal and the spear stand off that way.
using Dalsanex.Net.Constants;
using UnityEngine;

public static class MapFields
{
	public static void Build(string scene, GameObject field)
	{
		if (scene != "Dungeon_0101")
			return;
		Transform objects = new GameObject("Function_Object").transform;
		objects.SetParent(field.transform, false);

		GameObject guide = Put(objects, "Guide", new Vector3(0f, 0f, 2f), true, "head_dummy");
		GuideTriggerObject guideTrigger = guide.AddComponent<GuideTriggerObject>();
		guideTrigger.m_Index = 5;
		guideTrigger.m_TriggerType = TriggerObjectTypes.NONE;
		guideTrigger.guideText = "문을 여는 장치를 찾아 작동시켜야돼.";

		GameObject button = Put(objects, "StoneButton", new Vector3(0f, 0f, 4f), true, "off", "on", "trigger_effect");
		Trigger<ButtonTriggerObject>(button, 2, TriggerObjectTypes.OBELISK);

		GameObject portal = Put(objects, "Portal", new Vector3(4f, 0f, 4f), true);
		Trigger<PortalTriggerObject>(portal, 3, TriggerObjectTypes.PORTAL);

		// A gate's collider is its child, the one that is off while the gate stands open.
		GameObject gate = Put(objects, "Gate", new Vector3(0f, 0f, 6f), false, "trigger_effect");
		Collide(Put(gate.transform, "collider", Vector3.zero, false));
		Clips(gate, "open", "idle");
		Trigger<TriggerObject>(gate, 4, TriggerObjectTypes.GATE);

		GameObject lever = Put(objects, "Lever", new Vector3(0f, 0f, 8f), true, "trigger_effect");
		Clips(lever, "open", "idle");
		Trigger<TriggerObject>(lever, 1, TriggerObjectTypes.LEVER);

		GameObject spear = Put(field.transform, "Trap_Spear", new Vector3(-4f, 0f, 4f), false);
		Clips(spear, "start");
		spear.AddComponent<Trap_Spear>().m_Trap_Id = "spear_1";
	}

	// An object at pos with the named children; a body (a kinematic Rigidbody) for its contacts, and its own trigger
	// collider where it has one.
	static GameObject Put(Transform parent, string name, Vector3 pos, bool collider, params string[] children)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = pos;
		foreach (string child in children)
			new GameObject(child).transform.SetParent(go.transform, false);
		if (parent.name == "Function_Object")
			go.AddComponent<Rigidbody>().isKinematic = true;
		if (collider)
			Collide(go);
		return go;
	}

	static void Collide(GameObject go)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(1f, 2f, 1f);
	}

	static void Clips(GameObject go, params string[] names)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string name in names)
		{
			AnimationClip clip = new AnimationClip();
			clip.name = name;
			anim.AddClip(clip, name);
		}
	}

	static T Trigger<T>(GameObject go, int index, TriggerObjectTypes type) where T : TriggerObject
	{
		T trigger = go.AddComponent<T>();
		trigger.m_Index = index;
		trigger.m_TriggerType = type;
		return trigger;
	}
}
