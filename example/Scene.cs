/*
 * Builds the solitaire scene in code under an inactive root and drives the stub engine one frame
 * at a time from text commands. Start discards the old scene and sets the save file and time
 * server before the root is activated, so every Awake finds its fields wired. Run turns each
 * command into a message, a key press, a timed run of frames or a depth-first dump, then runs one
 * frame.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

/// <summary>
/// The engine's part: builds the scene as the engine would load it, runs the frames and passes on
/// the commands "click PATH", "escape", "wait SECONDS" and "print".
/// </summary>
public static class Scene {
    /// <summary>
    /// Loads the scene anew, with the saved data's file and the time server of NTP_SERVER.
    /// </summary>
    public static void Start(string prefsPath) {
        // Old objects are marked dead, so stale references, cached singleton instances included,
        // compare equal to null and are rebuilt on next use.
        Engine.Reset();
        Messenger.Cleanup();
        // The file is read now, before any singleton such as GameSetting loads from PlayerPrefs in
        // the first frame.
        PlayerPrefs.path = prefsPath;
        string server = Environment.GetEnvironmentVariable("NTP_SERVER");
        if (!string.IsNullOrEmpty(server)) {
            // Instance creates the client here, and its Start in the first frame begins the sync,
            // so host and port must be set first. "localhost:1123" gives host localhost and port
            // 1123.
            Singleton<NtpClient>.Instance.host = server.Split(':')[0];
            Singleton<NtpClient>.Instance.port = int.Parse(server.Split(':')[1]);
        }
        Build().SetActive(true);
        // The second frame updates what the starts made.
        Engine.Frame();
        // Cards dealt by the first frame's Starts were not in that frame's live list, so their
        // Start and their label-writing Update run here.
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command, then a frame.
    /// </summary>
    public static void Run(string command) {
        // At most two parts, so a path keeps its spaces; an unknown command only runs the closing
        // frame.
        string[] words = command.Trim().Split(' ', 2);
        switch (words[0]) {
            case "click":
                // Find needs every level to be active; a path that does not resolve gives null and
                // the click is dropped. OnClick reaches every behaviour on the object.
                GameObject.Find(words[1])?.SendMessage("OnClick");
                break;
            case "escape":
                // The key counts as down only for this frame's Update pass.
                Engine.Frame(KeyCode.Escape);
                break;
            case "wait":
                // InvariantCulture reads "0.5" as half a second in any locale; a frame every 15 ms
                // or so lets WaitForSeconds coroutines come due.
                DateTime end = DateTime.Now.AddSeconds(double.Parse(words[1], CultureInfo.InvariantCulture));
                while (DateTime.Now < end) {
                    Thread.Sleep(15);
                    Engine.Frame();
                }
                break;
            case "print":
                foreach (GameObject root in Engine.Roots()) {
                    Print(root.transform, "");
                }
                break;
        }
        Engine.Frame();
    }

    static void Print(Transform t, string path) {
        // An inactive object hides its whole subtree, even children that are active themselves.
        if (t.gameObject.activeSelf) {
            path += t.gameObject.name;
            UILabel label = t.gameObject.GetComponent<UILabel>();
            // Gives for example "Root/Game/Stock (-300, 300, 0) ": a UILabel's text follows in
            // quotes, and a texture name comes last, empty when there is none.
            Console.WriteLine(path + " " + t.localPosition + (label != null ? " \"" + label.text + "\"" : "") + " " + t.gameObject.GetComponent<UITexture>()?.mainTexture?.name);
            t.children.ForEach(child => Print(child, path + "/"));
        }
    }

    static GameObject New(string name, Transform parent, float x = 0, float y = 0) {
        GameObject go = new GameObject(name);
        // The parent is set first, so the position is local to it; z stays 0.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component {
        return New(name, parent, x, y).AddComponent<T>();
    }

    static GameObject Hidden(string name, Transform parent) {
        GameObject go = New(name, parent);
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// A hidden dialog with its label and animation.
    /// </summary>
    static T Dialog<T>(string name, Transform parent) where T : UIDialog {
        // The object is hidden first, so any Awake waits for the first show, when the label and
        // animation are already set.
        T dialog = Hidden(name, parent).AddComponent<T>();
        dialog.uiLabel = Add<UILabel>("Label", dialog.transform);
        dialog.uiAnimation = dialog.gameObject.AddComponent<Animation>();
        return dialog;
    }

    static CardSlot Slot(string name, Transform parent, float x, float y, float offsetY, bool foundation) {
        CardSlot slot = Add<CardSlot>(name, parent, x, y);
        // Card i sits at the slot position plus i offsets: with -30, the third tableau card is 60
        // lower than the slot.
        slot.offset = new Vector3(0, offsetY, 0);
        slot.foundation = foundation;
        return slot;
    }

    static List<Vector3> Row(params float[] xs) {
        return xs.Select(x => new Vector3(x, 0, 0)).ToList();
    }

    /// <summary>
    /// Every object and field the scripts use, under an inactive root, and the two prefabs.
    /// </summary>
    public static GameObject Build() {
        // Each Load runs this factory anew, giving a fresh hidden copy that Instantiate activates
        // after its fields are set.
        Resources.AddPrefab("Prefabs/UI_BackdropItem", () => {
            UIBackdropItem item = Hidden("UI_BackdropItem", null).AddComponent<UIBackdropItem>();
            item.uiTexture = Add<UITexture>("Texture", item.transform);
            item.uiInviteLockIconGo = New("InviteLock", item.transform);
            item.uiNewIconGo = New("New", item.transform);
            return item.gameObject;
        });
        Resources.AddPrefab("Prefabs/Card", () => {
            CardBase card = Hidden("Card", null).AddComponent<CardBase>();
            // The label is on the card itself, so print shows its face or "##".
            card.uiWidget = card.gameObject.AddComponent<UILabel>();
            return card.gameObject;
        });
        // Inactive until Start, so no Awake runs while fields are still unset.
        GameObject root = Hidden("Root", null);
        Transform ui = root.transform;

        GameControl game = Add<GameControl>("Game", ui);
        game.uiBackground = Add<UITexture>("Background", game.transform);
        game.stock = Slot("Stock", game.transform, -300, 300, 0, false);
        game.waste = Slot("Waste", game.transform, -200, 300, 0, false);
        for (int i = 0; i < 4; ++i) {
            game.foundations.Add(Slot("Foundation" + i, game.transform, i * 100, 300, 0, true));
        }
        for (int i = 0; i < 7; ++i) {
            // Tableau piles at x -300 to 300 in steps of 100, all at y 150.
            game.tableau.Add(Slot("Tableau" + i, game.transform, i * 100 - 300, 150, -30, false));
        }
        // At Game's origin, so cards placed at slot positions, which are in Game's space, land on
        // their slots.
        game.uiCardParent = New("Cards", game.transform).transform;
        game.uiHint = Hidden("Hint", game.transform);
        game.uiMessageBox = Dialog<UIDialog>("MessageBox", ui);
        UIAutoComplete auto = game.uiAutoComplete = Hidden("AutoComplete", ui).AddComponent<UIAutoComplete>();
        auto.uiConfirm = Add<UIButton>("Confirm", auto.transform);
        auto.animation = auto.gameObject.AddComponent<Animation>();
        auto.uiWidget = auto.gameObject.AddComponent<UIWidget>();

        UIBottom bottom = game.uiBottom = Add<UIBottom>("Bottom", ui, 0, -400);
        bottom.uiTween = Add<TweenPosition>("Bar", bottom.transform);
        bottom.uiTween.to = new Vector3(0, -150, 0);
        Transform bar = bottom.uiTween.transform;
        bottom.uiBackGroundGo = New("Background", bar);
        bottom.uiOptionBtn = Add<UIButton>("OptionBtn", bar);
        bottom.uiRankBtn = Add<UIButton>("RankBtn", bar);
        bottom.uiGameBtn = Add<UIButton>("GameBtn", bar);
        bottom.uiHintBtn = Add<UIButton>("HintBtn", bar);
        bottom.uiUndoBtn = Add<UIButton>("UndoBtn", bar);
        bottom.uiOptionTipGo = Hidden("OptionTip", bottom.uiOptionBtn.transform);
        bottom.uiDailyTipGo = Hidden("DailyTip", bottom.uiRankBtn.transform);
        bottom.uiTweenFlashing = Hidden("Flashing", bottom.uiGameBtn.transform).AddComponent<TweenAlpha>();
        bottom.uiTweenUpdownBtn = Add<TweenPosition>("UpDown", bottom.transform, 0, 60);
        bottom.uiTweenUpdownBtn.from = new Vector3(0, 60, 0);
        bottom.uiTweenUpdownBtn.to = new Vector3(0, -90, 0);
        bottom.uiUpDownBtn = bottom.uiTweenUpdownBtn.gameObject;
        bottom.uiUpDownAni = Add<TweenRotation>("Arrow", bottom.uiUpDownBtn.transform);
        // Mirrored x positions, three a side, all at y 0.
        bottom.leftContainer = Row(-300, -180, -60);
        bottom.rightContainer = Row(300, 180, 60);

        UIGameTipBox tip = bottom.uiGameTipBox = Hidden("TipBox", ui).AddComponent<UIGameTipBox>();
        tip.uiStatsBtn = Add<UIButton>("Statistics", tip.transform);
        tip.uiDaily7Btn = Add<UIButton>("SevenDay", tip.transform);
        UIOption option = bottom.uiOption = Dialog<UIOption>("Option", ui);
        option.uiBackdropBtn = Add<UIButton>("BackdropBtn", option.transform);
        bottom.uiStatistics = Dialog<UIStatistics>("Statistics", ui);
        bottom.uiDaily = Dialog<UIDaily>("Daily", ui);
        bottom.ui7Day = Dialog<UIDaily3>("SevenDay", ui);
        UIDailyNotice notice = bottom.uiDailyNotice = Dialog<UIDailyNotice>("DailyNotice", ui);
        notice.uiYesBtn = Add<UIButton>("Yes", notice.transform);
        notice.uiNoBtn = Add<UIButton>("No", notice.transform);

        UIBackdrop backdrop = option.uiBackdrop = Dialog<UIBackdrop>("Backdrop", ui);
        backdrop.uiScrollView = Add<UIScrollView>("ScrollView", backdrop.transform);
        backdrop.uiGrid = Add<UITable>("Grid", backdrop.uiScrollView.transform, -200, 200);
        backdrop.uiGrid.columns = 3;
        backdrop.uiSelectParent = New("SelectParent", backdrop.transform);
        backdrop.uiSelect = New("Select", backdrop.uiSelectParent.transform);
        backdrop.uiDoneBtn = Add<UIButton>("Done", backdrop.transform, 0, -300);
        return root;
    }
}
