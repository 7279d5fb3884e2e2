using System;
using System.Collections.Generic;
using UnityEngine;

public class ManagerEconomy : MonoBehaviour, IManager
{
    // Saved levels of the upgrade actions that are waiting for confirmation, as they were before.
    private Dictionary<string, int> levelsBeforeUpgrades = new Dictionary<string, int>();

    public int money
    {
        get { return Managers.Instance.Data.moneyCurrent; }
    }

    public void Initialize()
    {
    }

    /// <summary>
    /// The action of that id in the economy settings, with its saved level.
    /// </summary>
    public EconomyAction GetAction(string id)
    {
        EconomyAction action = Array.Find(Managers.Instance.Data.economy.actions, x => x.id == id);
        action.level = Managers.Instance.Data.GetActionSave(id).level;
        return action;
    }

    /// <summary>
    /// The sum at the action's level; the last sum once the level is past the end.
    /// </summary>
    public int GetActionSum(string id)
    {
        EconomyAction action = GetAction(id);
        return action.sums[Math.Min(action.level, action.sums.Length - 1)];
    }

    /// <summary>
    /// A cost the cash can't cover changes nothing. Otherwise the cash moves, the level rises and
    /// the time is kept; a car is opened, an upgrade is set on the player's car and its cost waits
    /// for ConfirmTransaction or RejectTransaction.
    /// </summary>
    public void OnEconomyActionHappened(string id)
    {
        EconomyAction action = GetAction(id);
        int sum = GetActionSum(id);
        if (action.costs && sum > money)
        {
            Messenger.Broadcast("MONEY_NOT_ENOUGH", MessengerMode.DONT_REQUIRE_LISTENER);
            return;
        }
        Managers.Instance.Data.UpdateCash(action.costs ? money - sum : money + sum);
        Managers.Instance.Data.UpdateEconomyValueLevel(id, action.level + 1);
        Managers.Instance.Data.UpdateEconomyActionDaytime(id, DateTime.Now);
        if (id.StartsWith("Car "))
        {
            Managers.Instance.Player.OpenCar();
        }
        else if (id.StartsWith("Upgrade "))
        {
            if (!levelsBeforeUpgrades.ContainsKey(id))
            {
                levelsBeforeUpgrades.Add(id, action.level);
            }
            Managers.Instance.Player.UpgradeLevel(id, action.level + 1);
            Managers.Instance.Data.SetCashReturn(Managers.Instance.Data.moneyReturn + sum);
        }
        Messenger<EconomyAction>.Broadcast("ECONOMY_ACTION_HAPPENED", GetAction(id), MessengerMode.DONT_REQUIRE_LISTENER);
    }

    public void ConfirmTransaction()
    {
        Managers.Instance.Player.ConfirmUpgrades(true);
        Managers.Instance.Data.SetCashReturn(0);
        levelsBeforeUpgrades.Clear();
    }

    public void RejectTransaction()
    {
        Managers.Instance.Data.UpdateCash(money + Managers.Instance.Data.moneyReturn);
        Managers.Instance.Data.SetCashReturn(0);
        foreach (KeyValuePair<string, int> level in levelsBeforeUpgrades)
        {
            Managers.Instance.Data.UpdateEconomyValueLevel(level.Key, level.Value);
        }
        levelsBeforeUpgrades.Clear();
        Managers.Instance.Player.ConfirmUpgrades(false);
    }

    /// <summary>
    /// What is left of the action's period since it last happened; zero or less means it is due.
    /// </summary>
    public TimeSpan restTimeToEconomicValue(string id)
    {
        return TimeSpan.FromMinutes(GetAction(id).periodMinutes) - (DateTime.Now - Managers.Instance.Data.GetActionSave(id).lastHappened);
    }
}
