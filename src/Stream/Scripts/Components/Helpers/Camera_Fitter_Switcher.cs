/*
 * At Start, compares the screen's width-to-height ratio with fitWidthRatio under the chosen
 * condition. Every target CameraFitter2D is set to FitWidth when the condition holds and to
 * FitHeight otherwise, then refitted.
 */
using UnityEngine;
using Mercury.Helper;

public class CameraFitterSwitcher : MonoBehaviour {
  public enum CompareCondition { Equal, Greater, Lower };
  public CameraFitter2D[] targetFitters;
  public CompareCondition fitWidthWhen;
  public float           fitWidthRatio;

  private void Start () {
    // The float cast avoids integer division. For example, 1080 by 1920 gives 0.5625.
    float screenRatio = (float)Screen.width / Screen.height;

    switch (fitWidthWhen) {
      case CompareCondition.Equal:
        if (screenRatio == fitWidthRatio)
          SetStretchMode(CameraFitter2D.StretchMode.FitWidth);
        else
          SetStretchMode(CameraFitter2D.StretchMode.FitHeight);
        break;
      case CompareCondition.Greater:
        // Greater also matches equality. With ratio 0.5625 and fitWidthRatio 0.6 it picks
        // FitHeight, and Lower would pick FitWidth.
        if (screenRatio >= fitWidthRatio)
          SetStretchMode(CameraFitter2D.StretchMode.FitWidth);
        else
          SetStretchMode(CameraFitter2D.StretchMode.FitHeight);
        break;
      case CompareCondition.Lower:
        if (screenRatio <= fitWidthRatio)
          SetStretchMode(CameraFitter2D.StretchMode.FitWidth);
        else
          SetStretchMode(CameraFitter2D.StretchMode.FitHeight);
        break;
    }
  }

  /// <summary>
  /// Each fitter needs Fit() called after its mode changes, so the new mode applies at once.
  /// </summary>
  private void SetStretchMode (CameraFitter2D.StretchMode stretchMode) {
    for (int i = 0; i < targetFitters.Length; ++i) {
      CameraFitter2D cf = targetFitters[i];
      cf.stretchMode = stretchMode;
      cf.Fit();
    }
  }
}
