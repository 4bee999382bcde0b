/*
 * Places traveler GameObjects on the stage map. Each object's player model Score is read as a
 * stage WorldMapID, and the object is moved to the matching StageSelectItem's world position under
 * targetParent. Objects whose score matches no stage stay where they are and are not returned.
 */
using CustomScoreBoard;
using DaikonForge.Tween;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class StageTravelerView : MonoBehaviour, IScoreBoardView
{
    public StageSelectManager stageManager;

    public List<StageTravelerItem> travelers;
    public Transform targetParent;

    public List<IScoreBoardItem> ShowView(List<GameObject> playerModels)
    {
        List<IScoreBoardItem> uiItems = new List<IScoreBoardItem>();

        // Created lazily; travelers keeps growing across calls rather than being reset.
        if (travelers == null)
        {
            travelers = new List<StageTravelerItem>();
        }

        // Forces a layout pass so the stage items' world positions are current before they are
        // copied.
        Canvas.ForceUpdateCanvases();

        // In order for the instantiated object to properly set their position we need to instantiate them before assignment
        // To properly assign the position you cant set the target into the local position
        foreach (GameObject playerModel in playerModels)
        {
            IPlayerModel personModel = playerModel.GetSafeInterface<IScoreBoardItem>().PlayerModel;

            // Example: a Score of 12 looks up the item whose WorldMapID is "12".
            Vector3 position = GetStageItemPosition(personModel.Score.ToString());

            // Vector3.zero is the not-found result. Only travelers with a matching stage are
            // parented, tracked in travelers and returned.
            if (position != Vector3.zero)
            {
                playerModel.transform.SetParent(this.targetParent);
                playerModel.transform.position = position;
                StageTravelerItem item = playerModel.GetComponent<StageTravelerItem>();

                item.SetData(personModel, new Vector2(0f, 0f), personModel.Score.ToString());

                travelers.Add(item);

                uiItems.Add(item);
            }
        }

        return uiItems;
    }

    private Vector3 GetStageItemPosition(string scoreBoardID)
    {
        Vector3 destination = Vector3.zero;

        foreach (StageSelectItem item in stageManager.stageItems)
        {
            if (string.Equals(item.WorldMapID, scoreBoardID))
            {
                destination = item.transform.position;
                break;
            }
        }

        return destination;
    }

    private Transform GetParent(string scoreBoardID)
    {
        Transform parent = this.transform;

        foreach (StageSelectItem item in stageManager.stageItems)
        {
            if (string.Equals(item.WorldMapID, scoreBoardID))
            {
                parent = item.transform;
                break;
            }
        }

        return parent;
    }

    public void RefreshPhoto()
    {
    }
}
