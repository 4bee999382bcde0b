// Stands in for the analytics plugin (AnalyticsManager, namespace Analytics): sends nothing, records each event as a line.
using System.Collections.Generic;

namespace Analytics
{
    public enum CurrencyType { money }
    public enum TransactionSource { completeStage, unlockStage }
    public enum EndContition { win, lose, quit }
    public enum VideoSource { forcedVideo }
    public enum VideoState { adsView, adsComplete }
    public enum VideoType { unincentiveAds }
}

public static class AnalyticsManager
{
    public static readonly List<string> sent = new List<string>();

    public static void SendStartPlay(string worldId, string stageId, bool firstPlay)
    {
        sent.Add(string.Join(" ", "start_play", worldId, stageId, firstPlay));
    }

    public static void SendEndPlay(int gameTime, int stars, int money, int stamina, string worldId, string stageId, bool firstTry, Analytics.EndContition end)
    {
        sent.Add(string.Join(" ", "end_play", gameTime, stars, money, stamina, worldId, stageId, firstTry, end));
    }

    public static void SendTransactionLog(Analytics.CurrencyType currency, int amount, Analytics.TransactionSource source, string item, bool sendNow = true)
    {
        sent.Add(string.Join(" ", "transaction", currency, amount, source, item));
    }

    public static void SendVideoAds(Analytics.VideoSource source, int count, Analytics.VideoState state, Analytics.VideoType type)
    {
        sent.Add(string.Join(" ", "video_ads", source, count, state, type));
    }
}
