/*
 * Places and moves the player's marker on the stage map, using the world position of the
 * StageSelectManager item whose WorldMapID matches a stage. Start puts the marker on the latest
 * saved stage, or on the stage before it when the shared changingPosition flag is set. A
 * traveler-position event later tweens it from that stage to the next one. World-map and main-menu
 * events show or hide it through CanvasGroup alpha. After each placement it becomes the last
 * sibling, so it draws over the stage items.
 */
using UnityEngine;
using UniRx;
using DaikonForge.Tween;
using System.Linq;
using UnityEngine.UI;

[RequireComponent(typeof(StageTravelerItem))]
public class PlayerTravelerController : MonoBehaviour
{
    public StageSelectManager stageManager;

    StageTravelerItem stageTraveler;

    IPlayerProfile playerProfile;

    CanvasGroup canvasGroup;

    /// <summary>
    /// Shared across every instance. Start reads it to pick the previous stage instead of the
    /// latest one, and the position-change handler clears it.
    /// </summary>
    public static bool changingPosition = false;

    void OnEnable()
    {
        UIEvent.ChangeTravelerPositionE += UIEvent_ChangeTravelerPositionE;
        UIEvent.EnterWorldMapE += UIEvent_EnterWorldMapE;
        UIEvent.EnterMainMenuE += UIEvent_EnterMainMenuE;
    }

    void OnDisable()
    {
        UIEvent.ChangeTravelerPositionE -= UIEvent_ChangeTravelerPositionE;
        UIEvent.EnterWorldMapE -= UIEvent_EnterWorldMapE;
        UIEvent.EnterMainMenuE -= UIEvent_EnterMainMenuE;
    }

    void UIEvent_EnterMainMenuE()
    {
        if (canvasGroup)
        {
            canvasGroup.alpha = 0;
        }
    }

    void UIEvent_EnterWorldMapE()
    {
        if (canvasGroup)
        {
            canvasGroup.alpha = 1;
        }
    }

    void UIEvent_ChangeTravelerPositionE(bool isChanged, IStage stage)
    {
        Debug.Log("<color=red>Change Player Position : " + isChanged.ToString()  + "</color>");
        
        if (isChanged)
        {
            Debug.Log("<color=red>Change Player Position2</color>");

            string current = stage.WorldMapId.ToString();
            string prev = string.Empty;
            string next = string.Empty;

            // A stage without a previous stage does not move the marker. Otherwise the tween runs
            // from this stage's item to its NextStage's item: a stage with WorldMapId 4 and next
            // stage 5 goes from item "4" to item "5".
            if (null != stage.PrevStage)
            {
                prev = stage.PrevStage.WorldMapId.ToString();
                next = stage.NextStage.WorldMapId.ToString();
                changingPosition = false;

                Debug.Log("Change position");

                Vector3 start = GetStageItemPosition(current);
                Vector3 target = GetStageItemPosition(next);

                TweenPosition(start, target);
            }
        }

        // Deferred by one Update frame so that siblings added under the same parent during this
        // frame do not end up drawn over the marker.
        Observable.NextFrame(FrameCountType.Update)
            .Subscribe(
            obj =>
            {
                transform.SetAsLastSibling();
            });

    }

    void Awake()
    {
        stageTraveler = GetComponent<StageTravelerItem>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    void Start()
    {
        playerProfile = new GuestPlayerProfile();

        Vector3 position;
        if (!changingPosition)
        {
            position = GetStageItemPosition(SaveGame.latestStage.ToString());
        }
        else
        {
            Stage[] stages = Stage.GetAll();
            // Example: latestStage 7 finds the stage with WorldMapId 7; if its PrevStage has
            // WorldMapId 6, the marker starts on item "6".
            int prevSaveGameStage = stages.Where(x => x.WorldMapId == SaveGame.latestStage).FirstOrDefault().PrevStage.WorldMapId;
            position = GetStageItemPosition(prevSaveGameStage.ToString());
        }

        transform.position = position;
        stageTraveler.SetData(playerProfile, Vector3.zero, "stage_0");

        playerProfile.LoadToImage(stageTraveler.photo, playerProfile.PhotoURL);

        Observable.NextFrame(FrameCountType.Update)
            .Subscribe(
            obj =>
            {
                transform.SetAsLastSibling();
            });
    }

    private void TweenPosition(Vector3 start, Vector3 target)
    {
        RectTransform targetTransform =
            this.stageTraveler.gameObject.GetComponent<RectTransform>();

        // Snapping to the start first keeps the marker off its old spot during the 0.5 s delay
        // before the 0.8 s move begins.
        targetTransform.position = start;
        Tween<Vector3> positionTween = Tween<Vector3>.Obtain();
        positionTween.SetStartValue(start)
            .SetEndValue(target)
            .SetDuration(0.8f)
            .SetDelay(0.5f)
            .SetAutoCleanup(true)
            .SetUpdateType(TweenUpdateType.TimeScaleIndependent)
            .OnExecute(delegate(Vector3 currentValue)
            {
                targetTransform.position = currentValue;
            })
            .OnCompleted(delegate(TweenBase sender)
            {
                transform.SetAsLastSibling();
            })
            .Play();
    }

    /// <summary>
    /// Linear search by WorldMapID over the manager's items; returns Vector3.zero when no item
    /// matches.
    /// </summary>
    private Vector3 GetStageItemPosition(string stageID)
    {
        Vector3 destination = Vector3.zero;

        foreach (StageSelectItem item in stageManager.stageItems)
        {
            if (string.Equals(item.WorldMapID, stageID))
            {
                destination = item.transform.position;
                break;
            }
        }

        return destination;
    }
}
