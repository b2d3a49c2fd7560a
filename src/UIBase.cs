/*
 * Panel base whose visibility is the GameObject's active flag. Showing activates it before calling
 * the OnShow hook.
 */
using UnityEngine;

public class UIBase : MonoBehaviour {

	public virtual bool IsShowing() {
		return gameObject.activeSelf;
	}

	protected virtual void OnShow() {

	}

	public virtual void Show(bool show) {
		if (show) {
			gameObject.SetActive(true);

			OnShow();
		} else {
			gameObject.SetActive(false);
		}
	}
}
