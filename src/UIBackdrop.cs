/*
 * Dialog for picking the game backdrop from every texture under Resources Textures/UI/BG. Awake
 * builds one item per texture and names each item by a two-digit sort index. OnShow sets the lock
 * and new badges, then marks the saved backdrop a frame later. Clicking a locked item opens the
 * matching unlock prompt, clicking a different unlocked item saves it as the setting, and the done
 * button applies the backdrop and closes.
 */
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class UIBackdrop : UIDialog {
    public UIScrollView uiScrollView;
    public UITable uiGrid;

    protected UIBackdropItem currentSelected;
    public UIButton uiDoneBtn;

    public GameObject uiSelect;
    public GameObject uiSelectParent;

    public List<UIBackdropItem> itemList = new List<UIBackdropItem>();
    public List<string> lockBackdrop;
    public List<string> sortedBackdrop;

    public List<string> inviteBackdrop;

    void Awake() {
        sortedBackdrop = new List<string>(){"BG01", "BG02", "BG03"};
        inviteBackdrop = new List<string>(){"BG29","BG30", "BG31"};

        uiSelect.SetActive(false);
        UnityEngine.Object[] allBackdrops = Resources.LoadAll("Textures/UI/BG");
        Debug.Log("allBackdrops count = " + allBackdrops.Length);
        Transform tr = uiGrid.transform;
        foreach (UnityEngine.Object obj in allBackdrops) {
            Texture texture = (Texture)obj;
            UIBackdropItem itm = UIBackdropItem.Create(tr, texture);
            itemList.Add(itm);
            UIEventListener.Get(itm.gameObject).onClick = OnItemClick;
        }

        // Listed backdrops take their list index, and all others follow from 3 in load order. So
        // BG02 is named 01, the first unlisted texture 03 and the next 04, and sorting by name
        // puts the listed three first.
        int noneLockIndex = sortedBackdrop.Count;
        for (int i = 0; i < itemList.Count; ++i) {
            UIBackdropItem item = itemList[i];
            int index = sortedBackdrop.FindIndex(obj => obj == item.textureName);
            if (index == -1) {
                index = noneLockIndex;
                noneLockIndex += 1;
            }

            item.gameObject.name = string.Format("{0:D2}", index);
        }

        EventDelegate.Add(uiDoneBtn.onClick, OnCloseBtn);
    }

    // Use this for initialization
    void Start() {
        // Asks the table to lay out its items and scrolls back to the start.
        uiGrid.repositionNow = true;
        uiScrollView.ResetPosition();
    }

    /// <summary>
    /// The chosen backdrop is applied before the dialog closes.
    /// </summary>
    void OnCloseBtn() {
        GameControl.gameControl.ChangeBackdrop();
        OnClose();
    }

    private bool IsInInviteLockList(string textName) {
        foreach (string text in inviteBackdrop) {
            if (text == textName) return true;
        }

        return false;
    }

    /// <summary>
    /// The new badge appears only on invite backdrops, and only while the invite notice flag is 1.
    /// </summary>
    private bool IsShowNew(string textName) {
        if (IsInInviteLockList(textName)) {
            return Singleton<GameSetting>.Instance.newInviteCardbackNotice == 1;
        }

        return false;
    }

    public void RefreshBackdrop() {
        OnShow();
    }

    protected override void OnShow() {
        // Invite backdrops are locked while the invite lock must show. Every other item is
        // unlocked.
        bool showInvite = Singleton<DataInvite>.Instance.NeedShowInviteLock();
        foreach (UIBackdropItem item in itemList) {
            if (showInvite && IsInInviteLockList(item.textureName)) {
                item.SetLock(UIBackdropItem.LOCK_TYPE.invite_lock);
                item.SetNew(false);
            } else {
                item.SetLock(UIBackdropItem.LOCK_TYPE.none);
                item.SetNew(IsShowNew(item.textureName));
            }
        }

        StartCoroutine(DoSetItemSelected());
    }

    private IEnumerator DoSetItemSelected() {
        // Waits one frame before reading positions. The marker's parent is aligned with the grid
        // so that an item's local position places the marker on it.
        yield return null;
        uiSelectParent.transform.localPosition = uiGrid.transform.localPosition;
        string backdrop = Singleton<GameSetting>.Instance.backdrop;
        foreach (UIBackdropItem item in itemList) {
            if (backdrop == item.textureName) {
                SetSelect(item);
            }
        }
    }

    private void SetSelect(UIBackdropItem item) {
        uiSelect.SetActive(true);
        currentSelected = item;
        uiSelect.transform.localPosition = item.transform.localPosition;
    }

    void OnItemClick(GameObject go) {
        UIBackdropItem item = go.GetComponent<UIBackdropItem>();
        if (item.Locked()) {
            if (item.lockType == UIBackdropItem.LOCK_TYPE.rate_lock) {
                GameControl.gameControl.ShowRate2Unlock();
            } else if (item.lockType == UIBackdropItem.LOCK_TYPE.invite_lock) {
                GameControl.gameControl.ShowInvite2Unlock(false);
            }
        } else {
            // Clicking the current backdrop again does nothing. A new choice moves the marker and
            // is saved to the setting.
            if (currentSelected == null || currentSelected.textureName != item.textureName) {
                SetSelect(item);
                // Choosing an invite backdrop clears the notice flag, which removes the new badges
                // on the next OnShow.
                if (Singleton<GameSetting>.Instance.newInviteCardbackNotice == 1 && IsInInviteLockList(item.textureName)) {
                    Singleton<GameSetting>.Instance.newInviteCardbackNotice = 0;
                }
                Singleton<GameSetting>.Instance.SetBackdrop(item.textureName);
            }
        }
    }
}
