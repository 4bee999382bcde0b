using System;
using Mercury;
using UnityEngine;

// What a stage of the world map and a special stage share.
public interface IStage {
    string Id { get; }
    string Name { get; }
    World World { get; }
    Achievement Achievement { get; }
    int WorldMapId { get; }
    IStage NextStage { get; }
    IStage PrevStage { get; }
    string Bundle { get; }
    Sprite BackgroundDay { get; }
    Sprite BackgroundNight { get; }
    OrderTemplate OrderTemplate { get; }
    Spawn Spawn { get; }
    BaseGameMode GameMode { get; }
    float Goal { get; }
    float Star1 { get; }
    float Star2 { get; }
    float Star3 { get; }
    int Score { get; }
    int PlayCount { get; }
    void SubmitScore(int score, Action<bool> onSubmitSuccessCallback = null);
    void AddPlayCount(int amount = 1);
}

public interface IStageValidator {
    bool CheckValidity();
    void PerformRequiredAction();
    string ActionLabel { get; }
}

public interface IReward {
}

// A reward of a special stage's result, as its data names it.
public class GoldReward : IReward {
    public readonly string id;
    public readonly string name;
    public readonly string description;
    public readonly Sprite icon;
    public readonly int amount;
    public readonly IStageValidator validator;

    public GoldReward(string id, string name, string description, Sprite icon, int amount, IStageValidator validator) {
        this.id = id;
        this.name = name;
        this.description = description;
        this.icon = icon;
        this.amount = amount;
        this.validator = validator;
    }
}
