/*
 * Opens the stage confirmation dialog when a stage button is pressed. It subscribes to
 * StageSelectedMessage in Start and unsubscribes in OnDestroy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Mercury.Event;

public class StageSelectUImanager : MonoBehaviour
{
    public Dictionary<BaseUIItem, BaseMessage> UIItems;

    public GameObject StartPlayUIGroup;
    public ConfirmationDialogUIGroup UIGroup;

    public Animator animator;

    void Start()
    {
        Messenger.Instance.Subscribe<StageSelectedMessage>(OnStageSelected);
    }

    bool OnStageSelected(BaseMessage data)
    {
        StageSelectedMessage message = (StageSelectedMessage)data;

        string worldID = Stage.Get(message.stageId).World.Id;
        World world = World.Get(worldID);

        Stage stage = Stage.Get(message.stageId);

        // Presses in a world that is not both unlocked and opened are ignored. Within such a
        // world, a buyable unowned stage shows the buy option and an owned stage hides it. Any
        // other case keeps the previous ShowCanBuy value.
        if (world.Status && world.IsOpened) // unlcoked
        {
            if (stage.CanBuy && !stage.Status)
            {
                Debug.Log("Show can buy");
                UIGroup.ShowCanBuy = true;
            }

            else if (stage.Status)
            {
                Debug.Log("Dont show can buy");
                UIGroup.ShowCanBuy = false;
            }

            UIGroup.Activate();

        }

        return false;
    }

    void OnDestroy()
    {
        if (Messenger.Instance != null)
        {
            Messenger.Instance.Unsubscribe<StageSelectedMessage>(OnStageSelected);
        }
    }

}
