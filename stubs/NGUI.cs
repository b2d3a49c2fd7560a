// Stand-in for the UI toolkit (NGUI): buttons, tap listeners, widgets, the scroll view, the table
// layout and the tweens. Nothing is drawn: the start prints what would be on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventDelegate {
    public delegate void Callback();
    public Callback callback;

    public static void Set(List<EventDelegate> list, Callback callback) {
        list.Clear();
        Add(list, callback);
    }

    public static void Add(List<EventDelegate> list, Callback callback) {
        list.Add(new EventDelegate { callback = callback });
    }
}

public class UIButton : MonoBehaviour {
    public List<EventDelegate> onClick = new List<EventDelegate>();

    void OnClick() {
        foreach (EventDelegate d in onClick.ToList()) d.callback();
    }
}

public class UIEventListener : MonoBehaviour {
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go) {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick() {
        if (onClick != null) onClick(gameObject);
    }
}

public class UIRect : MonoBehaviour {
    public class AnchorPoint {
        public int absolute;
    }

    public AnchorPoint bottomAnchor = new AnchorPoint();
}

public class UIWidget : UIRect {
    public int depth;
}

public class UITexture : UIWidget {
    public Texture mainTexture;
}

public class UILabel : UIWidget {
    public string text;
}

public class UIScrollView : MonoBehaviour {
    public void ResetPosition() {
        transform.localPosition = Vector3.zero;
    }
}

/// <summary>
/// On the Update after repositionNow is set, lays the children out in rows of columns, by name.
/// </summary>
public class UITable : MonoBehaviour {
    public int columns = 1;
    public bool repositionNow;

    void Update() {
        if (!repositionNow) return;
        repositionNow = false;
        List<Transform> items = transform.children.OrderBy(t => t.gameObject.name, StringComparer.Ordinal).ToList();
        for (int i = 0; i < items.Count; ++i) {
            items[i].localPosition = new Vector3(i % columns * 200, -(i / columns) * 150, 0);
        }
    }
}

/// <summary>
/// The factor runs to 1 after PlayForward and back to 0 after PlayReverse, in duration seconds.
/// </summary>
public class UITweener : MonoBehaviour {
    public float duration = 0.3f;
    public float factor;
    int direction;

    public void PlayForward() {
        direction = 1;
    }

    public void PlayReverse() {
        direction = -1;
    }

    void Update() {
        if (direction == 0) return;
        factor = Math.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
        Sample(factor);
    }

    protected virtual void Sample(float f) { }
}

public class TweenPosition : UITweener {
    public Vector3 from, to;

    protected override void Sample(float f) {
        transform.localPosition = from + (to - from) * f;
    }
}

public class TweenRotation : UITweener { }

public class TweenAlpha : UITweener { }
