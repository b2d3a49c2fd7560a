using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The Klondike table: deals, takes taps on the cards, keeps the moves for undo, and runs the
/// hint, the auto-complete and the messages that the UI asks for.
/// </summary>
public class GameControl : MonoBehaviour {
    public static GameControl gameControl;

    public bool autoPlaying;
    public CardSlot stock;
    public CardSlot waste;
    public List<CardSlot> foundations = new List<CardSlot>();
    public List<CardSlot> tableau = new List<CardSlot>();
    public Transform uiCardParent;
    public UITexture uiBackground;
    public GameObject uiHint;
    public UIDialog uiMessageBox;
    public UIBottom uiBottom;
    public UIAutoComplete uiAutoComplete;

    private HintMoveCtrl hintMoveCtrl = new HintMoveCtrl();
    private List<Move> history = new List<Move>();

    /// <summary>
    /// flipped: the cards were turned face up on the way (a draw); turnedUp: so was the one they uncovered.
    /// </summary>
    private class Move {
        public CardSlot from, to;
        public int count;
        public bool flipped, turnedUp;
    }

    void Awake() {
        gameControl = this;
    }

    /// <summary>
    /// Deals 52 shuffled cards: tableau pile i gets i + 1 with its top face up, the rest go to the stock.
    /// </summary>
    void Start() {
        ChangeBackdrop();
        List<CardBase> deck = new List<CardBase>();
        for (int i = 0; i < 52; ++i) {
            CardBase card = CardBase.Create(uiCardParent, i / 13, i % 13 + 1);
            UIEventListener.Get(card.gameObject).onClick = OnCardClick;
            deck.Insert(Random.Range(0, i + 1), card);
        }
        int next = 0;
        for (int i = 0; i < tableau.Count; ++i) {
            tableau[i].cards.AddRange(deck.GetRange(next, i + 1));
            next += i + 1;
            Top(tableau[i]).faceUp = true;
            Place(tableau[i]);
        }
        stock.cards.AddRange(deck.GetRange(next, deck.Count - next));
        Place(stock);
    }

    /// <summary>
    /// Offers the auto-complete once stock and waste are empty and all tableau cards face up.
    /// </summary>
    void Update() {
        hintMoveCtrl.OnUpdate();
        if (Input.GetKeyDown(KeyCode.Escape)) {
            uiBottom.OnEscapeKeyDown();
        }
        if (!autoPlaying && !uiAutoComplete.IsShowing() && stock.cards.Count == 0 && waste.cards.Count == 0
            && tableau.Exists(s => s.cards.Count > 0) && tableau.TrueForAll(s => s.cards.TrueForAll(c => c.faceUp))) {
            uiAutoComplete.Show(true, OnAutoComplete);
            uiAutoComplete.SetLayout();
        }
    }

    private CardBase Top(CardSlot slot) {
        return slot.cards[slot.cards.Count - 1];
    }

    // A face-up card of a tableau pile moves with those above it; elsewhere only the top card.
    private bool Movable(CardSlot slot, int index) {
        return slot.cards[index].faceUp && (tableau.Contains(slot) || index == slot.cards.Count - 1);
    }

    private CardSlot FindTarget(CardSlot slot, int index, IEnumerable<CardSlot> targets) {
        List<CardBase> moving = slot.cards.GetRange(index, slot.cards.Count - index);
        return targets.FirstOrDefault(s => s != slot && s.Accepts(moving));
    }

    /// <summary>
    /// A tap on the stock draws its top card; a tap on a movable card moves it to the first slot
    /// that accepts it, foundations first.
    /// </summary>
    void OnCardClick(GameObject go) {
        CardBase card = go.GetComponent<CardBase>();
        CardSlot slot = new[] { stock, waste }.Concat(foundations).Concat(tableau).First(s => s.cards.Contains(card));
        int index = slot.cards.IndexOf(card);
        if (slot == stock) {
            DoMove(new Move { from = stock, to = waste, count = 1, flipped = true });
        } else if (Movable(slot, index)) {
            CardSlot target = FindTarget(slot, index, foundations.Concat(tableau));
            if (target != null) {
                DoMove(new Move { from = slot, to = target, count = slot.cards.Count - index });
            }
        }
    }

    private void DoMove(Move move) {
        Transfer(move.from, move.to, move.count);
        if (move.flipped) {
            Top(move.to).faceUp = true;
        }
        if (move.from != stock && move.from.cards.Count > 0 && !Top(move.from).faceUp) {
            Top(move.from).faceUp = true;
            move.turnedUp = true;
        }
        history.Add(move);
    }

    public void UndoMove() {
        if (history.Count == 0) {
            return;
        }
        Move move = history[history.Count - 1];
        history.RemoveAt(history.Count - 1);
        if (move.turnedUp) {
            Top(move.from).faceUp = false;
        }
        if (move.flipped) {
            Top(move.to).faceUp = false;
        }
        Transfer(move.to, move.from, move.count);
    }

    private void Transfer(CardSlot from, CardSlot to, int count) {
        int index = from.cards.Count - count;
        to.cards.AddRange(from.cards.GetRange(index, count));
        from.cards.RemoveRange(index, count);
        Place(from);
        Place(to);
    }

    private void Place(CardSlot slot) {
        for (int i = 0; i < slot.cards.Count; ++i) {
            slot.cards[i].SetPosition(slot.transform.localPosition + slot.offset * i);
            slot.cards[i].SetDepth(i);
        }
    }

    /// <summary>
    /// Slides the cards of the first legal move and the hint marker to the target, then puts them
    /// back. Nothing while a hint or the auto play runs.
    /// </summary>
    public void ShowHint() {
        if (hintMoveCtrl.state != HintMoveCtrl.State.none || autoPlaying) {
            return;
        }
        foreach (CardSlot slot in tableau.Prepend(waste)) {
            for (int index = 0; index < slot.cards.Count; ++index) {
                CardSlot target = Movable(slot, index) ? FindTarget(slot, index, foundations.Concat(tableau)) : null;
                if (target != null) {
                    List<CardBase> cards = slot.cards.GetRange(index, slot.cards.Count - index);
                    uiHint.transform.localPosition = cards[0].GetPosition();
                    uiHint.SetActive(true);
                    hintMoveCtrl.sourceSlot = target;
                    hintMoveCtrl.HintMove(cards, uiHint, (state) => {
                        Place(slot);
                        uiHint.SetActive(false);
                    });
                    return;
                }
            }
        }
        ShowMessageBox(Utils.GetLocalizationValue(UIConstantString.NO_HINT));
    }

    private void OnAutoComplete(bool confirm) {
        if (confirm) {
            StartCoroutine(AutoPlay());
        }
    }

    // One card a frame goes home.
    IEnumerator AutoPlay() {
        autoPlaying = true;
        while (MoveHome()) {
            yield return null;
        }
        autoPlaying = false;
    }

    private bool MoveHome() {
        foreach (CardSlot slot in tableau) {
            CardSlot home = slot.cards.Count > 0 ? FindTarget(slot, slot.cards.Count - 1, foundations) : null;
            if (home != null) {
                DoMove(new Move { from = slot, to = home, count = 1 });
                return true;
            }
        }
        return false;
    }

    public void ChangeBackdrop() {
        uiBackground.mainTexture = Resources.Load("Textures/UI/BG/" + Singleton<GameSetting>.Instance.backdrop) as Texture;
    }

    public void ShowBanner(bool show) {
        Singleton<LaoDongAndroid>.Instance.showBanner(show);
    }

    public void ShowMessageBox(string text) {
        uiMessageBox.uiLabel.text = text;
        uiMessageBox.Show(true, null);
    }

    public void ShowRate2Unlock() {
        ShowMessageBox(Utils.GetLocalizationValue(UIConstantString.RATE_TO_UNLOCK));
    }

    public void ShowInvite2Unlock(bool fromGame) {
        ShowMessageBox(Utils.GetLocalizationValue(UIConstantString.INVITE_TO_UNLOCK));
    }
}
