/*
 * Sets up traveler markers through the IScoreBoardView on this object. Init creates the builders
 * and immediately runs the dummy builder, whose callback hands the built GameObjects to the view's
 * ShowView.
 */
using CustomScoreBoard;
using DaikonForge.Tween;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using System;

public class StageTravelerManager : MonoBehaviour
{
    public string StageLeaderboardId = string.Empty;

    public GameObject TravelerPrefab;
    public Transform TravelerParent;

    IScoreBoardBuilder socialScoreboardBuilder;
    IScoreBoardBuilder dummyScoreboardBuilder;

    IScoreBoardView travelerView;

    public List<IPlayerModel> travelerDataList;

    public List<GameObject> travelerObjects;

    public void Init()
    {
        // Must be assigned before ConstructDummyTraveler runs, because the builder's completion
        // callback calls ShowView on it.
        travelerView = gameObject.GetSafeInterface<IScoreBoardView>();
        socialScoreboardBuilder = new StageTravelerBuilder();
        dummyScoreboardBuilder = new DummyTravelerBuilder();
        travelerObjects = new List<GameObject>();

        ConstructDummyTraveler();
    }

    private void ConstructDummyTraveler()
    {
        dummyScoreboardBuilder.PrepareForNewConstruct();
        // The list the builder produces goes straight to ShowView, which places each object on its
        // matching stage.
        dummyScoreboardBuilder.ConstructScoreBoardData(null, TravelerPrefab, delegate (List<GameObject> items)
        {
            travelerView.ShowView(items);
        });
    }

    private void ConstructTravelerData(Action onComplete)
    {
        Debug.Log("<color=orange>Construct Social Stage Traveler</color>");

        if(onComplete != null)
        {
            onComplete();
        }
    }
}
