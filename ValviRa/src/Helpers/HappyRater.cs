/*
 * Decides when to ask the user to rate the app. It keeps a usage counter, an install date, a
 * reminder date and two opt-out flags in persistent settings through CrossSettings. IncUsage
 * counts uses and stamps the install date on the first one, and ShouldShowRatingPrompt reads all
 * of these values. RateNow, RemindMe and LeaveMeAlone record the user's answer, which changes what
 * later checks return. Settings exceptions in the first two are swallowed, so a failure counts
 * nothing and shows no prompt.
 */
using Plugin.Settings.Abstractions;
using Plugin.StoreReview;
using System;
using Plugin.Settings;

namespace ValviRa.Helpers
{
  public static class HappyRater
  {
    public static void IncUsage()
    {
      try
      {
        var count = UsageCount;
        // A stored count of 0 means no use has been recorded yet, so this call stores the install
        // time in UTC.
        if (count == 0)
        {
          DateInstalled = DateTime.UtcNow;
        }
        UsageCount = count + 1;
      }
      catch (Exception)
      {
      }
    }

    public static bool ShouldShowRatingPrompt()
    {
      try
      {
        if (Preview || !IsRated)
        {
          if (!WillNotRate)
          {
            // Preview skips the rated check and the thresholds but not WillNotRate. Otherwise,
            // with no reminder set, the prompt shows after 15 uses or 5 days since install. Once a
            // reminder is set, it shows 3 days after the reminder. Example: a reminder set on day
            // 10 makes this true from day 13, whatever the usage count.
            if (Preview ||
              ((DateReminder == DateTime.MinValue && UsageCount >= UsesBeforeRating) ||
              (DateReminder == DateTime.MinValue && DateTime.Now >= DateInstalled.AddDays(DaysBeforeRating)) ||
              (DateReminder != DateTime.MinValue && DateTime.Now >= DateReminder.AddDays(DaysBeforeReminder))))
            {
              return true;
            }
          }
        }
      }
      catch (Exception)
      {
      }
      return false;
    }

    public static void RateNow()
    {
      // The flag is stored before the store page opens, so the prompt stays suppressed from then
      // on.
      IsRated = true;
      CrossStoreReview.Current.OpenStoreReviewPage("com.example.planner.app");
    }

    internal static void RemindMe()
    {
      var now = DateTime.UtcNow;
      // A stored reminder switches ShouldShowRatingPrompt to the reminder rule, so the usage and
      // install-date rules stop applying.
      DateReminder = now;
      DateReminder = now;
    }

    internal static void LeaveMeAlone()
    {
      WillNotRate = true;
    }

    static int UsesBeforeRating { get; } = 15;
    static int DaysBeforeRating { get; } = 5;
    static int DaysBeforeReminder { get; } = 3;
    static bool Preview { get; } = false;

    static ISettings AppSettings => CrossSettings.Current;

    static DateTime DateInstalled
    {
      // With no stored install date the getter returns the current time, so the days-since-install
      // rule cannot fire until IncUsage has stored one.
      get => AppSettings.GetValueOrDefault("date_installed", DateTime.Now);
      set => AppSettings.AddOrUpdateValue("date_installed", value);
    }

    static DateTime DateReminder
    {
      // DateTime.MinValue is the stored sentinel for "no reminder yet"; ShouldShowRatingPrompt
      // compares against it.
      get => AppSettings.GetValueOrDefault("date_reminder", DateTime.MinValue);
      set => AppSettings.AddOrUpdateValue("date_reminder", value);
    }

    static int UsageCount
    {
      get => AppSettings.GetValueOrDefault("usage_count", 0);
      set => AppSettings.AddOrUpdateValue("usage_count", value);
    }

    static bool IsRated
    {
      get => AppSettings.GetValueOrDefault("is_rated", false);
      set => AppSettings.AddOrUpdateValue("is_rated", value);
    }

    static bool WillNotRate
    {
      get => AppSettings.GetValueOrDefault("will_not_rate", false);
      set => AppSettings.AddOrUpdateValue("will_not_rate", value);
    }
  }
}
