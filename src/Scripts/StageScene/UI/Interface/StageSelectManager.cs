/*
 * Collects every stage button from the map's holders and prepares them in a fixed order. It
 * assigns display numbers and world-map ids, places a number label over each button, then sets
 * lock state and moves the current-stage marker to the latest saved stage. It also unlocks a
 * button when a stage purchase event arrives. The world-map and main-menu events show or hide the
 * marker.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StageSelectManager : MonoBehaviour
{
    public List<StageSelectItem> stageItems;

    public GameObject TextPrefab;
    public GameObject TextsParent;

    public Transform currentStageMarker;
    public Image currentStageMarkerImage;

    void OnEnable()
    {
		UIEvent.OnStagePurchasedE += UnlockStage;
        UIEvent.EnterWorldMapE += ShowMarker;
        UIEvent.EnterMainMenuE += HideMarker;
	}

	void OnDisable()
	{
		UIEvent.OnStagePurchasedE -= UnlockStage;
        UIEvent.EnterWorldMapE -= ShowMarker;
        UIEvent.EnterMainMenuE -= HideMarker;
    }

	void UnlockStage(string stageId)
	{
		// Every item with a matching StageID is unlocked with zero stars.
		foreach (StageSelectItem item in stageItems)
		{
			if (item.StageID == stageId)
			{
				item.UnlockStage(0);
			}
		}
	}

    void ShowMarker()
    {
        currentStageMarkerImage.color = Color.white;
    }

    void HideMarker()
    {
        currentStageMarkerImage.color = new Color(0, 0, 0, 0);
    }

    public void Init(List<StagesHolder> holderList)
    {
        InitItems(holderList);
        SetData();
        PlaceStageText();
        // Runs after PlaceStageText so that UnlockStage and LockStage write into the placed labels
        // rather than each button's own child Text.
        SetLockStatus();
    }

    private void InitItems(List<StagesHolder> holderList)
    {
        stageItems = new List<StageSelectItem>();

        foreach (StagesHolder holder in holderList)
        {
            holder.InitStageList();
            for (int i = 0; i < holder.stageList.Count; i++)
            {
                stageItems.Add(holder.stageList[i]);
            }
        }
    }

    void SetData()
    {
        foreach (StageSelectItem item in stageItems)
        {
            Stage stage = Stage.Get(item.StageID);
            // Example: "stage_4" splits on '_' and '(' into "stage" and "4", giving display number
            // 5. The second part must parse as an integer.
            string[] split = item.StageID.Split(new char[] { '_', '(' });
            int displayID = int.Parse(split[1]) + 1;
            string worldMapId = stage.WorldMapId.ToString();
            item.SetData(displayID, worldMapId);
        }

    }

    void PlaceStageText()
    {
        // Forces a layout pass first so each label lands on the button's computed world position.
        Canvas.ForceUpdateCanvases();

        foreach (StageSelectItem item in stageItems)
        {
            GameObject textObject = Instantiate(TextPrefab);
            Text text = textObject.GetComponent<Text>();
            text.text = item.DisplayID.ToString();
            textObject.transform.SetParent(TextsParent.transform);
            textObject.transform.position = item.transform.position;
            item.SetText(text);
        }
    }

    void SetLockStatus()
    {
        foreach (StageSelectItem item in stageItems)
        {
            Stage tempStage = Stage.Get(item.StageID);
            World tempWorld = tempStage.World;

            // A world that is locked and cannot be unlocked locks its stages outright. An unlocked
            // stage in an unlockable world shows its stars. Any other case is locked, but still
            // clickable if the stage can be bought.
            if(tempWorld.Status == false && tempWorld.CanUnlock == false)
            {
                item.LockStage(false);
            }
            else if (tempStage.Status && tempWorld.CanUnlock) // Unlocked
            {
                item.UnlockStage(tempStage.TotalStar);
            }
            else
            {
                item.LockStage(tempStage.CanBuy);
            }

            if(tempStage.WorldMapId == SaveGame.latestStage)
            {
                currentStageMarker.position = item.transform.position;
            }
        }
    }

    public RectTransform GetStageTransform(string worldMapID)
    {
        RectTransform stageTransform = null;

        foreach (StageSelectItem item in stageItems)
        {
            if(item.WorldMapID == worldMapID)
            {
                stageTransform = item.GetComponent<RectTransform>();
                Debug.Log("Return position : " + stageTransform.ToString(), item.gameObject);
                break;
            }
        }

        // Returns null, after logging an error, when no item has that WorldMapID.
        if(stageTransform == null)
        {
            Debug.LogError("Stage not found");
        }

        return stageTransform;
    }
}
