/*
 * Maps a screen orientation to 1 for either portrait way and 2 for every other value.
 */
using UnityEngine;

public class Orientation {
    /// <summary>
    /// 1 for portrait, 2 for landscape.
    /// </summary>
    public static int ScreenOrientationToMyOrientation(ScreenOrientation orientation) {
        if (orientation == ScreenOrientation.Portrait || orientation == ScreenOrientation.PortraitUpsideDown) {
            return 1;
        }
        return 2;
    }
}
