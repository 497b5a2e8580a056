/*
 * Builds a display string of one or two lines from any IHasAddress. It first copies the address
 * fields into a private snapshot, then picks a layout by country. Only the exact value "GB"
 * selects the city-then-postcode layout, which has no region. Any other country, including a null
 * source or a null country, gets city, region and postcode. Blank or whitespace-only parts are
 * skipped, but the parts that are kept are appended untrimmed.
 */
using System;
using System.Text;
using ValviRa.Interfaces;

namespace ValviRa.Helpers
{
  public static class AddressFormatter
  {
    public static string FormatAddress(IHasAddress addressable)
    {
      var address = new StreetAddress(addressable);
      // A null addressable gives a null country here and all-null snapshot fields, so it falls
      // through to the postcode-last layout and returns "".
      if (Equals(addressable?.Country, "GB"))
        return FormatUK(address);
      return FormatPostCodeLast(address);
    }

    static string FormatUK(StreetAddress address)
    {
      var result = new StringBuilder();

      // The newline after the street line puts the city on a second line; if city and postcode are
      // both blank, the result ends with that newline.
      if (!string.IsNullOrEmpty(address.Address1?.Trim()))
      {
        result.Append(address.Address1);
        result.Append(Environment.NewLine);
      }

      if (!string.IsNullOrEmpty(address.City?.Trim()))
      {
        result.Append(address.City);
      }

      // The space is added even when there is no city, so a postcode alone comes out with a
      // leading space.
      if (!string.IsNullOrEmpty(address.PostalCode?.Trim()))
      {
        result.Append(" ");
        result.Append(address.PostalCode.ToUpper());
      }
      return result.ToString();
    }

    static string FormatPostCodeLast(StreetAddress address)
    {
      var result = new StringBuilder();

      if (!string.IsNullOrEmpty(address.Address1?.Trim()))
      {
        result.Append(address.Address1);
        result.Append(Environment.NewLine);
      }

      // Example: city "Springfield", region "il", postcode "62701" gives "Springfield, IL 62701";
      // region and postcode are upper-cased, the city is not.
      if (!string.IsNullOrEmpty(address.City?.Trim()))
      {
        result.Append(address.City);
        result.Append(", ");
      }
      if (!string.IsNullOrEmpty(address.Region?.Trim()))
      {
        result.Append(address.Region.ToUpper());
      }
      if (!string.IsNullOrEmpty(address.PostalCode?.Trim()))
      {
        result.Append(" ");
        result.Append(address.PostalCode.ToUpper());
      }

      return result.ToString();
    }

    /// <summary>
    /// Immutable snapshot of the four fields; the null-conditional reads let a null source produce
    /// all-null values instead of throwing.
    /// </summary>
    class StreetAddress
    {
      #region Computed Properties
      public string Address1 { get; }
      public string City { get; }
      public string Region { get; }
      public string PostalCode { get; }
      #endregion

      public StreetAddress(IHasAddress addressable)
      {
        Address1 = addressable?.Address1;
        City = addressable?.City;
        Region = addressable?.Region;
        PostalCode = addressable?.PostalCode;
      }
    }
  }
}
