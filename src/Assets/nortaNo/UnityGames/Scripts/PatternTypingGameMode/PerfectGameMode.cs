/*
 * Judges a stage by served-customer count and failures: every payment counts as a served customer
 * and every departing customer as a failure. Reaching maxFail failures loses, and once the round
 * is over and no customers remain, serving at least the stage goal wins. A revive clears the
 * failures and credits maxFail served customers.
 */
using UnityEngine;
using Mercury;
using Mercury.Event;
using Mercury.Helper;
using ChainReaction.Util;
using System.Collections.Generic;

public class PerfectGameMode : PatternTypingGameMode {
    public int maxFail;

    int m_highestGoal;

    private int m_servedCustomer;
    private int m_customerToServe;
    private int m_failCount;

	protected override float GoalRatio{
        get { return Mathf.Clamp01((float)_Money / (float)m_highestGoal); }
	}

	protected override bool CheckLoseCondition(){
		if (m_failCount >= maxFail)
        {
            WinState = WinState.Lose;
            return true;
        }

        return false;
	}

    protected override bool CheckWinCondition()
    {
        // Waits for every on-screen customer to leave before deciding; setting m_hasRevived makes
        // the base loop end the game directly instead of offering a revive.
        if (CompletionRatio >= 1 || !m_customerManager.HasMoreCustomer)
        {
            if (CustomerBehavior.customerList.Count == 0)
            {
                m_hasRevived = true;
                if (m_servedCustomer < m_customerToServe)
                {
                    WinState = WinState.Lose;
                }
                else
                {
                    WinState = WinState.Win;
                }

                return true;
            }
        }
        return false;
    }

    private bool HandleServedCustomer(BaseMessage msg)
    {
        m_servedCustomer++;
        return false;
    }

    private bool HandleLeftCustomer(BaseMessage msg)
    {
        m_failCount++;
        return false;
    }

    protected override void PopulateData()
    {
        base.PopulateData();
        m_highestGoal = (int)m_currentStage.Star3;
        m_servedCustomer = 0;
        m_customerToServe = (int)m_currentStage.Goal;
        m_failCount = 0;
    }

    protected override void SubscribeEvents()
    {
        // Payments are also counted here as served customers, alongside the base
        // HandleCustomerPay.
        Messenger.Instance.Subscribe<CustomerPayMessage>(HandleServedCustomer);
        Messenger.Instance.Subscribe<CustomerLeaveMessage>(HandleLeftCustomer);
        base.SubscribeEvents();
    }

    protected override void UnsubscribeEvents()
    {
        Messenger.Instance.Unsubscribe<CustomerPayMessage>(HandleServedCustomer);
        Messenger.Instance.Unsubscribe<CustomerLeaveMessage>(HandleLeftCustomer);
        base.UnsubscribeEvents();
    }

    /// <summary>
    /// Also removes the time stop that WaitForRevive applied.
    /// </summary>
    protected override void ConfirmRevive()
    {
        m_failCount = 0;
        m_servedCustomer += maxFail;

        TimeManager.Remove(m_reviveHandle);

        m_hasRevived = true;
    }
}
