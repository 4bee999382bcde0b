using System;
using UnityEngine;

namespace Mercury
{
    public enum GameState
    {
        Run,
        Pause,
        GameOver
    }

    public enum WinState
    {
        None,
        Win,
        Lose
    }

    public interface IGameMode
    {
        GameState GameState { get; }
        float CompletionRatio { get; }
        string CompletionString { get; }
        string SceneName { get; }
        void StartGame(params object[] parameter);
        void PauseGame();
        void ResumeGame();
        void EndGame();
    }

    // A game mode is a component of a prefab that a stage names; it runs one play of that stage.
    public abstract class BaseGameMode : MonoBehaviour, IGameMode
    {
        private GameState m_gameState = GameState.GameOver;

        public event Action<IGameMode> onStart;
        public event Action<IGameMode> onPause;
        public event Action<IGameMode> onResume;
        public event Action<IGameMode> onEnd;

        public GameState GameState
        {
            get { return m_gameState; }
            protected set { m_gameState = value; }
        }

        public WinState WinState { get; set; }

        public bool IsPausable { get; protected set; }

        public abstract float CompletionRatio { get; }
        public abstract string CompletionString { get; }
        public abstract string SceneName { get; }

        public abstract void StartGame(params object[] parameter);
        public abstract void PauseGame();
        public abstract void ResumeGame();
        public abstract void EndGame();

        protected void InvokeOnStart()
        {
            if (onStart != null) onStart(this);
        }

        protected void InvokeOnPause()
        {
            if (onPause != null) onPause(this);
        }

        protected void InvokeOnResume()
        {
            if (onResume != null) onResume(this);
        }

        protected void InvokeOnEnd()
        {
            if (onEnd != null) onEnd(this);
        }
    }
}
