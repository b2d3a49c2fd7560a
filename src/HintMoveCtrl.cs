/*
 * Animates a hint that slides a group of cards into the empty spots of a slot, along with a hint
 * object, as a small state machine that OnUpdate steps once per frame. HintMove takes the cards,
 * asks sourceSlot for their targets and enters show_frame, so sourceSlot must be set first.
 * OnUpdate then waits 500 ms, moves the cards in hint_move, waits another 500 ms once all of them
 * have arrived, and in hide_all calls finCallback and clears back to none.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HintMoveCtrl {
    public enum State {
        none,
        delay,
        show_frame,
        hint_move,
        hide_all
    };

    public List<CardBase> cardList = new List<CardBase>();
    public List<Vector3> movePosition = new List<Vector3>();
    public float speed;
    Vector3 moveDelta;

    public State state;
    public State delayState;

    public CardSlot sourceSlot;
    public Callback<State> finCallback;

    public GameObject hintGo;
    public Vector3 hintMovePosition;

    /// <summary>
    /// Wall-clock millisecond at which the delay state hands over to delayState.
    /// </summary>
    long tickCount;
    public int depth = 1000;

    public HintMoveCtrl() {
        moveDelta = Vector3.zero;
        state = State.none;
    }

    public void Set(List<CardBase> cards) {
        Clear();
        for (int i = 0; i < cards.Count; ++i) {
            // Each card gets its own depth above the base, so with depth 1000 the cards get 1000,
            // 1001 and so on, in list order.
            cards[i].SetDepth(depth + i);
            cardList.Add(cards[i]);
        }
    }

    /// <summary>
    /// Resetting speed to 0 makes the next hint recompute it, and state none makes OnUpdate idle.
    /// </summary>
    public void Clear() {
        cardList.Clear();
        movePosition.Clear();
        speed = 0;
        state = State.none;
    }

    /// <summary>
    /// With a positive delay, the requested state waits in delayState while state is delay until
    /// tickCount passes. With 0 it applies at once.
    /// </summary>
    public void SetState(State state, int delay = 0) {
        this.state = state;

        if (delay > 0) {
            tickCount = GetTickCount() + delay;
            delayState = state;
            this.state = State.delay;
        }
    }

    public void Move(Vector3 move) {
        if (cardList.Count == 0) {
            return;
        }

        moveDelta = moveDelta + move;
    }

    public void HintMove(List<CardBase> cards, GameObject hint, Callback<State> callback = null) {
        Set(cards);
        finCallback = callback;

        hintGo = hint;
        movePosition = sourceSlot.GetEmptyPosition(cardList.Count);
        if (movePosition.Count > 0) {
            // The hint object aims at the first target's x, and at its y lowered by half the span
            // to the last target, with z at 0. For targets at y 0 and y -60 the span is 60, so it
            // aims at y -30.
            hintMovePosition = new Vector3(movePosition[0].x, movePosition[0].y, 0);
            float dist = Math.Abs(movePosition[movePosition.Count - 1].y - movePosition[0].y);
            hintMovePosition.y -= dist/2;
        }
        SetState(State.show_frame, 0);
    }

    private long GetTickCount() {
        // Milliseconds, matching the delay values.
        return DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
    }

    public void OnUpdate() {
        switch (state) {
            case State.none:
                break;

            case State.delay:
                if (GetTickCount() >= tickCount) {
                    SetState(delayState);
                }
                break;

            case State.show_frame:
                // show_frame lasts one frame, then holds 500 ms before the cards start moving.
                SetState(State.hint_move, 500);
                break;

            case State.hint_move:
                OnHintMove();
                break;

            case State.hide_all:
                if (finCallback != null) {
                    // The callback receives hint_move, not hide_all, and Clear then returns the
                    // controller to none.
                    finCallback(State.hint_move);
                }
                Clear();
                break;

            default:
                break;

        }
    }

    private void OnHintMove() {
        Debug.Log("HintMoveCtrl OnHintMove cardList.Count = " + cardList.Count + ", movePosition.Count = " + movePosition.Count);

        if (cardList.Count > 0 && movePosition.Count > 0) {
            bool result = true;
            for (int i = 0; i < movePosition.Count; ++i) {
                Vector3 tarPos = movePosition[i];
                CardBase card = cardList[i];
                Vector3 sourcePos = card.GetPosition();
                // Speed is set once per hint from the first card's distance and is shared by every
                // card and the hint object, so each hint takes about 128/300 s. A card 256 units
                // away gives 600 units per second, and 256 / 600 is about 0.43 s.
                if (speed == 0) {
                    float dist = Vector3.Distance(sourcePos, tarPos);
                    Debug.Log("distance = " + dist);
                    speed = 300 * dist / 128;
                }

                float step = speed * Time.deltaTime;
                // MoveTowards does not overshoot, so the card lands exactly on tarPos and the
                // check below can turn true.
                card.SetPosition(Vector3.MoveTowards(sourcePos, tarPos, step));
                if (card.GetPosition() != tarPos) {
                    result = false;
                }
            }

            if (hintGo != null) {
                float step = speed * Time.deltaTime;
                hintGo.transform.localPosition = Vector3.MoveTowards(hintGo.transform.localPosition, hintMovePosition, step);

            }

            // The controller moves on only when every card sits on its target.
            if (result == true) {
                SetState(State.hide_all, 500);
            }
        }
    }
}
