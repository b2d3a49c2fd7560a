using System.Collections;
using UnityEngine;

/// <summary>
/// A dialog that calls back once when it closes. Escape closes it.
/// </summary>
public class UIDialog : UIBase {
    public UILabel uiLabel;
    public Animation uiAnimation;
    protected Callback onClosed;

    public void Show(bool show, Callback onClosed) {
        this.onClosed = onClosed;
        Show(show);
    }

    public virtual void OnClose() {
        Show(false);
        Callback callback = onClosed;
        onClosed = null;
        if (callback != null) {
            callback();
        }
    }

    public virtual void OnEscapeKeyDown() {
        OnClose();
    }

    /// <summary>
    /// Opens with the text in its label and plays the clip, then calls back when the clip is over.
    /// </summary>
    protected void ShowAni(string text, string clip, Callback callback) {
        Show(true);
        uiLabel.text = text;
        uiAnimation.Play(clip);
        StartCoroutine(WaitAni(callback));
    }

    IEnumerator WaitAni(Callback callback) {
        yield return new WaitForSeconds(1f);
        if (callback != null) {
            callback();
        }
    }
}
