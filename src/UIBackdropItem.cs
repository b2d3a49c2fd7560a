/*
 * One backdrop tile. Create instantiates the prefab under the given parent and shows the texture,
 * whose name becomes the item's key. SetLock records the lock type and toggles the lock icon,
 * while SetNew toggles the new badge.
 */
using UnityEngine;

public class UIBackdropItem : MonoBehaviour {
    public enum LOCK_TYPE {
        none = 0,
        rate_lock = 1,
        invite_lock = 2
    };

    public UITexture uiTexture;
    public string textureName;
    public GameObject uiInviteLockIconGo;
    public GameObject uiNewIconGo;

    /// <summary>
    /// Only SetLock changes this, which keeps the icon in step with it.
    /// </summary>
    public LOCK_TYPE lockType {
        get;
        private set;
    }

    public static UIBackdropItem Create(Transform parent, Texture texture) {
		GameObject itemObj = Instantiate (Resources.Load("Prefabs/UI_BackdropItem")) as GameObject;
        itemObj.transform.parent = parent;
        // The tile ends at unit scale under its new parent.
        itemObj.transform.localScale = Vector3.zero;
        itemObj.transform.localScale = Vector3.one;

        UIBackdropItem item = itemObj.GetComponent<UIBackdropItem>();
        item.SetTexture(texture);

        return item;
    }

    public void SetTexture(Texture texture) {
        uiTexture.mainTexture = texture;
        textureName = texture.name;
    }

    public bool Locked() {
        return lockType != LOCK_TYPE.none;
    }

    /// <summary>
    /// Rate and invite locks share the same icon, so only lockType tells them apart.
    /// </summary>
    public void SetLock(LOCK_TYPE lockIt) {
        lockType = lockIt;
        switch (lockType) {
            case LOCK_TYPE.rate_lock:
                uiInviteLockIconGo.SetActive(true);
                break;

            case LOCK_TYPE.invite_lock:
                uiInviteLockIconGo.SetActive(true);
                break;

            case LOCK_TYPE.none:
                uiInviteLockIconGo.SetActive(false);
                break;
        }
    }

    public void SetNew(bool isNew) {
        uiNewIconGo.SetActive(isNew);
    }
}
