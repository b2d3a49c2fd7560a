// Stand-in for the ad network plug-in: it prints what the game asks of the ad network; no ad is shown.
using UnityEngine;

public class LaoDongAndroid : MonoBehaviour {
    public void showInterstitial(string place) {
        Debug.Log("LaoDongAndroid showInterstitial " + place);
    }

    public void showBanner(bool show) {
        Debug.Log("LaoDongAndroid showBanner " + show);
    }
}
