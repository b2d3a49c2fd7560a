/*
 * Popup with a single confirm button, which invokes the stored callback with true and then closes
 * the popup. Show(true) activates it and plays the show animation, Show(false) closes it only
 * while it is active, and both replace the callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAutoComplete : MonoBehaviour {
    public UIButton uiConfirm;
    public Animation animation;
    public Callback<bool> callback;
    public UIWidget uiWidget;

    void Awake() {
        EventDelegate.Set(uiConfirm.onClick, OnConfirmBtn);
    }

    void OnConfirmBtn() {
        if (callback != null) {
            callback(true);
        }
        StartCoroutine(Close());
    }

    /// <summary>
    /// Deactivation waits 0.25 s so that the hide animation can play.
    /// </summary>
    IEnumerator Close() {
        animation.Play("AM_AutoComplete_hide");
        yield return new WaitForSeconds(0.25f);
        gameObject.SetActive(false);
    }

    public void Show(bool show, Callback<bool> cb) {
        callback = cb;

        if (show) {
            gameObject.SetActive(show);
            animation.Play("AM_AutoComplete_Show");
        } else {
            if (IsShowing()) {
                StartCoroutine(Close());
            }
        }

    }

    public bool IsShowing() {
        return gameObject.activeSelf;
    }

    /// <summary>
    /// Adjusts only while visible: orientation 1 gets a bottom anchor offset of 500, and any other
    /// orientation gets 650.
    /// </summary>
    public void SetLayout() {
        if (!IsShowing()) {
            return;
        }

        int myOrientation = Orientation.ScreenOrientationToMyOrientation(Screen.orientation);

        if (myOrientation == 1) {
            uiWidget.bottomAnchor.absolute = 500;
        } else {
            uiWidget.bottomAnchor.absolute = 650;
        }
    }
}
