using UnityEngine;
using Mercury;
using Mercury.Helper;

// Plays until the stage's time is up, then wins if the money reached the stage's goal.
public class NormalGameMode : PatternTypingGameMode {
    protected override float GoalRatio {
        get { return Mathf.Clamp01(_Money / m_currentStage.Goal); }
    }

    protected override bool CheckLoseCondition() {
        return false;
    }

    protected override bool CheckWinCondition() {
        if (CompletionRatio >= 1) {
            WinState = _Money >= m_currentStage.Goal ? WinState.Win : WinState.Lose;
            return true;
        }
        return false;
    }

    protected override void ConfirmRevive() {
        TimeManager.Remove(m_reviveHandle);
        m_hasRevived = true;
    }
}
