/*
 * Groups the stage buttons of one map section and fades them through its CanvasGroup alpha with
 * the world-map and main-menu events.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class StagesHolder : MonoBehaviour
{
    public List<StageSelectItem> stageList;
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

    public List<StageSelectItem> InitStageList()
	{
        Transform stagesHolderTransform = GetComponent<Transform>();
		stageList = new List<StageSelectItem>();
		// Rebuilds the list on each call in hierarchy order, which sets the line renderer's point
		// order. This GetComponentsInChildren overload skips inactive children.
		foreach (StageSelectItem item in stagesHolderTransform.GetComponentsInChildren<StageSelectItem>())
		{
            stageList.Add(item);
		}
        return stageList;
	}
}
