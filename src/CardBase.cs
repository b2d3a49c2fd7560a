using UnityEngine;

/// <summary>
/// A playing card: suit 0 to 3 (spades, hearts, clubs, diamonds; hearts and diamonds are red) and
/// rank 1 (ace) to 13 (king). Its label shows the face, or "##" while face down.
/// </summary>
public class CardBase : MonoBehaviour {
    public int suit;
    public int rank;
    public bool faceUp;
    public UILabel uiWidget;

    public static CardBase Create(Transform parent, int suit, int rank) {
        GameObject cardObj = Instantiate(Resources.Load("Prefabs/Card")) as GameObject;
        cardObj.transform.parent = parent;
        cardObj.transform.localScale = Vector3.one;

        CardBase card = cardObj.GetComponent<CardBase>();
        card.suit = suit;
        card.rank = rank;
        cardObj.name = (rank == 1 ? "A" : rank == 11 ? "J" : rank == 12 ? "Q" : rank == 13 ? "K" : rank.ToString()) + "SHCD"[suit];
        return card;
    }

    void Update() {
        uiWidget.text = faceUp ? gameObject.name : "##";
    }

    public void SetDepth(int depth) {
        uiWidget.depth = depth;
    }

    public Vector3 GetPosition() {
        return transform.localPosition;
    }

    public void SetPosition(Vector3 position) {
        transform.localPosition = position;
    }
}
