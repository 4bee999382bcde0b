/*
 * Shows its canvas group when the world map is entered and hides it on the main menu by alpha
 * only. The CanvasGroup is cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI.Extensions;

public class StageSelectTextHolder : MonoBehaviour {
    CanvasGroup canvasGroup;

    void OnEnable()
    {
        UIEvent.EnterWorldMapE += OnEnterWorldMap;
        UIEvent.EnterMainMenuE += OnEnterMainMenu;
    }

    void OnDisable()
    {
        UIEvent.EnterWorldMapE -= OnEnterWorldMap;
        UIEvent.EnterMainMenuE -= OnEnterMainMenu;
    }

    void OnEnterWorldMap()
    {
        canvasGroup.alpha = 1;
    }

    void OnEnterMainMenu()
    {
        canvasGroup.alpha = 0;
    }

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
    }
}
