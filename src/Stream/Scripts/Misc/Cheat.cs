/*
 * Static debug helpers that change SaveGame values directly, or drive the active game through
 * messages and reflection on the current game mode's members.
 */
using UnityEngine;
using Message;
using Mercury;
using Mercury.Event;

using System;
using System.Reflection;

public static class Cheat {

  public static void AddMoney (int amount=1000) {
    SaveGame.money += amount;
  }

  public static void SubMoney (int amount = 1000) {
    SaveGame.money -= amount;
  }

  public static void AddGold (int amount=50) {
    SaveGame.gold += amount;
  }

  public static void SubGold (int amount = 50) {
    SaveGame.gold -= amount;
  }

  /// <summary>
  /// Adds the difference, so stamina ends at maxStamina. For example, with max 10 and stamina 3 it
  /// adds 7.
  /// </summary>
  public static void FullStamina () {
    SaveGame.AddStamina(SaveGame.maxStamina - SaveGame.stamina);
  }

  /// <summary>
  /// Writes score 1 for stage_0 through stage_79, then starts unlocking every world.
  /// </summary>
  public static void UnlockAllStage () {
    for (int i=0; i<80; ++i) {
      SaveGame.SetStageScore("stage_"+i, 1);
    }
    World[] worlds = World.GetAll();
    foreach (World w in worlds) {
      w.StartUnlock();
    }
  }

  /// <summary>
  /// Serves only the first active customer that has an order, by putting in each ingredient of each
  /// slot and queuing a submit. The clear message is sent for every active customer reached,
  /// including those with no order.
  /// </summary>
  public static void AutoServe () {
    foreach (CustomerBehavior customer in CustomerBehavior.customerList) {
      if (!customer.gameObject.activeInHierarchy)
        continue;

      // Clear the ingredient.
      Messenger.Instance.TriggerMessage(ClearIngredientMessage.Instance);

      IOrder order = customer.Order;
      if (order != null) {
        foreach (IIngredientSlot ingSlot in order.IngredientSlots) {
          foreach (IIngredient ing in ingSlot.Content) {
            PutIngredientMessage msg = PutIngredientMessage.Obtain();
            msg.ingredientId = ing.Id;
            Messenger.Instance.TriggerMessage(msg);
          }
        }
        
        SubmitOrderMessage submitMsg = SubmitOrderMessage.Obtain();
        submitMsg.targetToServe = customer;
        Messenger.Instance.QueueMessage(submitMsg, 0F);

        break;
      }
    }
  }

  /// <summary>
  /// Sends away only the first active customer in the list.
  /// </summary>
  public static void InstantSkip () {
    foreach (CustomerBehavior customer in CustomerBehavior.customerList) {
      if (customer.gameObject.activeInHierarchy) {
        customer.GoAway();
        break;
      }
    }
  }

  /// <summary>
  /// Does nothing once the game is over. Through reflection it sets WinState, copies the private
  /// m_highestGoal value into the private _Money property, and ends the game. The concrete mode
  /// must declare these members, or reflection returns null and the call throws.
  /// </summary>
  public static void InstantWin () {
    IGameMode mode = MercuryGame.Instance.ActiveGameMode;
    if (mode.GameState != GameState.GameOver) {
      Type cls = mode.GetType();
      cls.GetProperty("WinState").SetValue(mode, WinState.Win, null);
      FieldInfo highestGoalField = cls.GetField("m_highestGoal",
        BindingFlags.NonPublic | BindingFlags.Instance);
      cls.GetProperty("_Money", BindingFlags.NonPublic | BindingFlags.Instance).
        SetValue(mode, highestGoalField.GetValue(mode), null);
      mode.EndGame();
    }
  }

  /// <summary>
  /// Sets Lose, then calls the private WaitForRevive instead of EndGame, so the revive step still
  /// runs.
  /// </summary>
  public static void InstantLose () {
    IGameMode mode = MercuryGame.Instance.ActiveGameMode;
    if (mode.GameState != GameState.GameOver) {
      Type cls = mode.GetType();
      cls.GetProperty("WinState").SetValue(mode, WinState.Lose, null);
      cls.GetMethod("WaitForRevive", BindingFlags.NonPublic | BindingFlags.Instance).
        Invoke(mode, null);
    }
  }
}
