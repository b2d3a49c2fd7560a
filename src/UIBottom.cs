/*
 * Bottom menu bar that wires its buttons and several Messenger messages, places the buttons by
 * handedness, and slides in or out with three tweens. Dialog buttons go through ShowDialog, which
 * skips autoplay and pairs the banner with the dialog. The option, rank and game buttons also
 * queue an interstitial ad half a second later. Escape goes to the first open child panel in a
 * fixed order, and win and finish messages are ignored while the bar is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBottom : UIBase {
    public UIButton uiOptionBtn;
    public UIButton uiRankBtn;
    public UIButton uiGameBtn;
    public UIButton uiHintBtn;
    public UIButton uiUndoBtn;

    public GameObject uiUpDownBtn;
    public TweenRotation uiUpDownAni;
    public GameObject uiBackGroundGo;
    public TweenPosition uiTween;
    public TweenPosition uiTweenUpdownBtn;
    public bool menuShowing;

    public GameObject uiOptionTipGo;
    public GameObject uiDailyTipGo;
    public TweenAlpha uiTweenFlashing;

    public UIGameTipBox uiGameTipBox;

    public UIOption uiOption;
    public UIStatistics uiStatistics;
    public UIDaily uiDaily;
    public UIDailyNotice uiDailyNotice;

    public UIDaily3 ui7Day;

    public List<Vector3> leftContainer;
    public List<Vector3> rightContainer;

    void Awake () {
        // The menu counts as expanded at start, and collapsing plays the tweens forward.
        menuShowing = true;

        Messenger.AddListener("ShowFinishRateMessage", OnShowFinishRateMessage);
        Messenger.AddListener("ShowFinishInviteMessage", OnShowFinishInviteMessage);

        Messenger.AddListener<DateTime, bool>("ShowDailyWinCrownAniMessage", this.ShowUIDailyWinCrownAni);
        Messenger.AddListener<int>("Show7DayWinCrownAniMessage", this.Show7DayWinCrownAni);
        Messenger.AddListener<int>("ShowDailyWinMedalAniMessage", this.ShowUIDailyWinMedalAni);

        EventDelegate.Add(uiOptionBtn.onClick, OnOptionBtnClick);
        EventDelegate.Add(uiRankBtn.onClick, OnRankBtnClick);
        EventDelegate.Add(uiGameBtn.onClick, OnGameBtnClick);
        EventDelegate.Add(uiHintBtn.onClick, OnHintBtnClick);
        EventDelegate.Add(uiUndoBtn.onClick, OnUndoBtnClick);

        UIEventListener.Get(uiUpDownBtn).onClick += this.ShowMenu;
        UIEventListener.Get(uiBackGroundGo).onClick += this.ShowMenu;

        EventDelegate.Add(uiGameTipBox.uiStatsBtn.onClick, OnStatisticsClick);
        EventDelegate.Add(uiGameTipBox.uiDaily7Btn.onClick, On7DayClick);
    }

    void Start() {
        // Runs OnShow so the layout applies even if Show is never called.
        OnShow();
    }

    protected override void OnShow() {
        SetLayout();
    }

    public void SetLayout() {
        // Left-handed mode mirrors the bar: option and rank take right slots 0 and 1, while game,
        // hint and undo take left slots 2, 1 and 0. Each container needs at least three entries.
        if (Singleton<GameSetting>.Instance.leftHanded == 1) {
            uiOptionBtn.transform.localPosition = rightContainer[0];
            uiRankBtn.transform.localPosition = rightContainer[1];
            uiGameBtn.transform.localPosition = leftContainer[2];
            uiHintBtn.transform.localPosition = leftContainer[1];
            uiUndoBtn.transform.localPosition = leftContainer[0];
        } else {
            uiOptionBtn.transform.localPosition = leftContainer[0];
            uiRankBtn.transform.localPosition = leftContainer[1];
            uiGameBtn.transform.localPosition = rightContainer[2];
            uiHintBtn.transform.localPosition = rightContainer[1];
            uiUndoBtn.transform.localPosition = rightContainer[0];
        }
    }

	public bool IsCollapse() {
		return !menuShowing;
	}

	/// <summary>
	/// Sets the state directly, unlike ShowMenu, which toggles it. menuShowing must follow the
	/// tween direction, where forward means collapsed.
	/// </summary>
	public void CollapseMenu(bool collapse) {
		if (collapse) {
			uiUpDownAni.PlayForward();
			uiTween.PlayForward();
			uiTweenUpdownBtn.PlayForward();
			
			menuShowing = false;
		} else {
			uiUpDownAni.PlayReverse();
			uiTween.PlayReverse();
			uiTweenUpdownBtn.PlayReverse();
			
			menuShowing = true;
		}
	}

    public bool OnEscapeKeyDown() {
        // Only the first open panel in this order is handled, so an open tip box closes before any
        // dialog sees escape. Returns false when no panel is open.
        bool eventHandled = false;
        if (uiGameTipBox.IsShowing()) {
            uiGameTipBox.Show(false);
            eventHandled = true;
        } else if (uiOption.IsShowing()) {
            uiOption.OnEscapeKeyDown();
            eventHandled = true;
        } else if (uiDaily.IsShowing()) {
            uiDaily.OnEscapeKeyDown();
            eventHandled = true;
        } else if (ui7Day.IsShowing()) {
            ui7Day.OnEscapeKeyDown();
            eventHandled = true;
        } else if (uiStatistics.IsShowing()) {
            uiStatistics.OnEscapeKeyDown();
            eventHandled = true;
        }

        return eventHandled;
    }

    /// <summary>
    /// Toggles between collapsed and expanded, and is used by both the arrow button and the
    /// background.
    /// </summary>
    public void ShowMenu(GameObject go) {
        if (menuShowing) {
            uiUpDownAni.PlayForward();
            uiTween.PlayForward();
            uiTweenUpdownBtn.PlayForward();

            menuShowing = false;
        } else {
            uiUpDownAni.PlayReverse();
            uiTween.PlayReverse();
            uiTweenUpdownBtn.PlayReverse();

            menuShowing = true;
        }

    }

    public void Show7DayWinCrownAni(int dailyStatus) {
        if (!IsShowing()) return;

        ui7Day.ShowUIDailyWinCrownAni(dailyStatus);
    }

    public void ShowUIDailyWinMedalAni(int days) {
        if (!IsShowing()) return;

        // The completion callback is empty, so nothing runs after the animation.
        uiDaily.ShowUIDailyWinMedalAni(days, () => {
        });
	}

    public void ShowUIDailyWinCrownAni(DateTime dt, bool topScore) {
        if (!IsShowing()) return;

        uiDaily.ShowUIDailyWinCrownAni(dt, topScore, () => {
        });
    }

    public void ShowOptionTips(bool show) {
        uiOptionTipGo.SetActive(show);
    }

    public void ShowDailyTips(bool show) {
        uiDailyTipGo.SetActive(show);
    }

    public void ShowFlashing(bool show) {
		if (show) {
			uiTweenFlashing.gameObject.SetActive(true);
			uiTweenFlashing.PlayForward();
		} else {
			uiTweenFlashing.gameObject.SetActive(false);
		}
    }

    private void ShowDialog(UIDialog dialog) {
        // Dialogs stay closed during autoplay.
        if (GameControl.gameControl.autoPlaying) {
            return;
        }
        // For the non-game banner type, the banner shows while the dialog opens and is hidden by
        // the callback handed to the dialog.
        if (Singleton<BannerController>.Instance.IsNonGameType()) {
            GameControl.gameControl.ShowBanner(true);
        }
        dialog.Show(true, () => {
            if (Singleton<BannerController>.Instance.IsNonGameType()) {
                GameControl.gameControl.ShowBanner(false);
            }
        });
    }

    public void ShowDailyNoticeDialog() {
        uiDailyNotice.Show(true, null);
        // The callback is set after Show, and a true result opens the daily dialog as the rank
        // button would.
        uiDailyNotice.nyCallback = (state) => {
            if (state == true) {
                OnRankBtnClick();
            }
        };
    }

    void OnStatisticsClick() {
		ShowDialog(uiStatistics);
    }

    void OnOptionBtnClick() {
		ShowOptionTips(false);
        ShowDialog(uiOption);

        StartCoroutine(ShowAD());
    }

    void On7DayClick() {
		ui7Day.Show(true, null);
    }

    void OnRankBtnClick() {
        // The daily dialog opens only while the NTP client's running flag is 0. Otherwise a
        // no-network message shows, a new sync starts, and the ad is queued either way.
        if (Singleton<NtpClient>.Instance.running == 0) {
            Debug.Log(Singleton<NtpClient>.Instance.now.ToString());
            ShowDialog(uiDaily);
        } else {
            GameControl.gameControl.ShowMessageBox(Utils.GetLocalizationValue(UIConstantString.DAILY_CHALLENGE_NO_NET));
            Singleton<NtpClient>.Instance.StartSyncTime();
        }
        StartCoroutine(ShowAD());
    }

    void OnGameBtnClick() {
        if (GameControl.gameControl.autoPlaying) {
            return;
        }
        ShowFlashing(false);
        // The tip box toggles, and the slide sound plays only when it opens.
        bool gameTipShowing = uiGameTipBox.IsShowing();
        if (gameTipShowing == false) {
            Singleton<SoundManager>.Instance.PlaySound("main_menu_slide_in-wav");
        }
        uiGameTipBox.Show(!gameTipShowing);

        StartCoroutine(ShowAD());
    }

    /// <summary>
    /// Waits 0.5 s after the click, then requests the interstitial with the newgame tag.
    /// </summary>
    IEnumerator ShowAD() {
        yield return new WaitForSeconds(0.5f);
        Singleton<LaoDongAndroid>.Instance.showInterstitial("newgame");
    }

    void OnHintBtnClick() {
        GameControl.gameControl.ShowHint();
    }

    void OnUndoBtnClick() {
        GameControl.gameControl.UndoMove();
    }

    void OnShowFinishRateMessage() {
        if (!IsShowing()) return;

        // The tip dot is skipped while the option dialog is already open.
        if (uiOption.IsShowing() == false) {
            ShowOptionTips(true);
        }
    }

    void OnShowFinishInviteMessage() {
        if (!IsShowing()) return;

        if (uiOption.IsShowing() == false) {
            ShowOptionTips(true);
        }
    }
}
