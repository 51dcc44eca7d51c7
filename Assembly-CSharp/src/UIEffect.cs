using UnityEngine;

/// <summary>
/// Using Shader
/// </summary>
public class UIEffect : MonoBehaviour {
	void Awake() {
		// UI effect need a panel
		var panel = GetComponent<UIPanel>();
		// Without its own panel, the effect gets its own UIPanel and the parent panel's depth goes
		// up by one.
		if (panel == null) {
			panel = gameObject.AddComponent<UIPanel>();
			var parentPanel = transform.parent.GetComponentInParent<UIPanel>();
			parentPanel.depth++;
		}

		// Waits 0.1 s so the panel's draw calls exist, then renders one queue past the last of
		// them.
		gameObject.delayCall(0.1f, () => {
			gameObject.setRenderQ(panel.startingRenderQueue + panel.drawCalls.Count + 1);
		});
	}
}
