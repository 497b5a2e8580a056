/*
 * Wraps Xamarin.Forms push and pop calls behind one static flag. A navigation request made while
 * another is still being awaited is ignored, not queued. The flag is shared by all four methods
 * and by every INavigation passed in. Pushes clear the flag and let exceptions propagate; pops
 * swallow exceptions and send a "NavigationWorkaround" message instead.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ValviRa.Helpers
{
  public static class NavigationService
  {
    /// <summary>
    /// True for the duration of any one awaited push or pop; the flag is a plain static with no
    /// locking.
    /// </summary>
    static bool navigating;
    public static async Task PushAsync(INavigation navigation, Page page, bool animated = true)
    {
      // Returns without navigating, so a caller cannot tell a skipped push from a completed one.
      if (navigating)
        return;
      navigating = true;
      // The flag is cleared even when the push throws, so later navigation is not blocked.
      try
      {
        await navigation.PushAsync(page, animated);
      }
      finally
      {
        navigating = false;
      }
    }
    public static async Task TryPopAsync(INavigation navigation, bool animated = true)
    {
      if (navigating)
        return;
      navigating = true;
      try
      {
        await navigation.PopAsync(animated);
      }
      catch
      {
        // The failure is reported only through this message; because the exception is not
        // rethrown, the flag is still cleared below.
        FormsToolkit.MessagingService.Current.SendMessage("NavigationWorkaround");
      }
      navigating = false;
    }
    public static async Task PushModalAsync(INavigation navigation, Page page, bool animate = true)
    {
      if (navigating)
        return;
      navigating = true;
      try
      {
        await navigation.PushModalAsync(page, animate);
      }
      finally
      {
        navigating = false;
      }
    }
    public static async Task TryPopModalAsync(INavigation navigation, bool animate = true)
    {
      if (navigating)
        return;
      navigating = true;
      try
      {
        await navigation.PopModalAsync(animate);
      }
      catch
      {
        FormsToolkit.MessagingService.Current.SendMessage("NavigationWorkaround");
      }
      navigating = false;
    }
  }
}
