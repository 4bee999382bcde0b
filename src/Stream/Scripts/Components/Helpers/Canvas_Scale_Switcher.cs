/*
 * Uses the same aspect-ratio test as the camera switcher, but sets matchWidthOrHeight on every
 * target CanvasScaler. It uses 0 (match width) when the condition holds and 1 (match height)
 * otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScaleSwitcher : MonoBehaviour {
  public enum CompareCondition { Equal, Greater, Lower };
  public CanvasScaler[] targetCanvases;
  public CompareCondition fitWidthWhen;
  public float fitWidthRatio;

  private void Start () {
    float screenRatio = (float)Screen.width / Screen.height;

    switch (fitWidthWhen) {
      case CompareCondition.Equal:
        if (screenRatio == fitWidthRatio)
          SetCanvasScale(0F);
        else
          SetCanvasScale(1F);
        break;
      case CompareCondition.Greater:
        // Greater and Lower both include equality, so only Equal fails on an exact match.
        if (screenRatio >= fitWidthRatio)
          SetCanvasScale(0F);
        else
          SetCanvasScale(1F);
        break;
      case CompareCondition.Lower:
        if (screenRatio <= fitWidthRatio)
          SetCanvasScale(0F);
        else
          SetCanvasScale(1F);
        break;
    }
  }

  private void SetCanvasScale (float scale) {
    for (int i = 0; i < targetCanvases.Length; ++i) {
      CanvasScaler cs = targetCanvases[i];
      cs.matchWidthOrHeight = scale;
    }
  }
}
