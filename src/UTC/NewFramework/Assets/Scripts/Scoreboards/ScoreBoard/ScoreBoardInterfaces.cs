using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CustomScoreBoard
{
    public interface IPlayerModel
    {
        string ID { get; }
        string PlayerName { get; }
        int Score { get; }
        string PhotoURL { get; }
        Sprite PlayerPicture { get; }
    }

    public interface IScoreBoardItem
    {
        Image PlayerPhoto { get; set; }
        Text PlayerName { get; set; }
        IPlayerModel PlayerModel { get; set; }
        void SetData(IPlayerModel model);
    }

    public interface IScoreBoardView
    {
        List<IScoreBoardItem> ShowView(List<GameObject> gameObjects);
    }

    public interface IScoreBoardBuilder
    {
        void PrepareForNewConstruct();
        void ConstructScoreBoardData(IStage stage, GameObject prefab, Action<List<GameObject>> onConstructComplete);
    }

    public static class GameObjectInterfaceExtensions
    {
        // The first component of the object that implements T.
        public static T GetSafeInterface<T>(this GameObject gameObject) where T : class
        {
            foreach (Component component in gameObject.GetComponents<Component>())
            {
                T result = component as T;
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }

    // The scoreboard's window.
    public class ScoreboardUI : UIWindow
    {
        public void SelfActivate()
        {
            Activate();
        }
    }
}
