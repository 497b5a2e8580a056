/*
 * Treats a wedding's payment setup as complete once it has a non-zero guest count; a null wedding
 * or a null count counts as incomplete.
 */
using ValviRa.DataStore.Abstractions;
using ValviRa.DataStore.Azure;
using Xamarin.Forms;
namespace ValviRa.Model.Extensions
{
  public static class WeddingExtensions
  {
    public static bool IsPaymentSetupComplete(this Wedding wedding)
    {
      return !(wedding?.GuestCount == null || wedding.GuestCount.Value == 0);
    }
  }
}
