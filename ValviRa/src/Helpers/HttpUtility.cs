/*
 * Parses a URL query string into a dictionary of URL-decoded names and values. The public method
 * rejects null, returns an empty result for "" or "?", and strips a leading '?'. It then hands the
 * text to a private scanner that walks the HTML-decoded string one '&'-separated pair at a time.
 * The result is a private Dictionary subclass whose ToString joins the stored pairs back as
 * name=value with '&' and does no re-encoding.
 */
using System.Collections.Generic;
using System.Text;
using System;
using System.Net;

namespace ValviRa.Helpers
{
  public static class HttpUtility
  {
    #region utility class for generating Query String

    private sealed class HttpQSCollection : Dictionary<string, string>
    {
      public override string ToString()
      {
        if (Count == 0)
          return "";

        var sb = new StringBuilder();

        foreach (var key in Keys)
        {
          sb.AppendFormat("{0}={1}&", key, this[key]);
        }

        // Removes the '&' left after the last pair.
        if (sb.Length > 0)
          sb.Length--;
        return sb.ToString();
      }
    }

    public static Dictionary<string, string> ParseQueryString(string query)
    {
      if (query == null)
        throw new ArgumentNullException("query");
      if (query.Length == 0 || (query.Length == 1 && query[0] == '?'))
        return new HttpQSCollection();
      if (query[0] == '?')
        query = query.Substring(1);

      var result = new HttpQSCollection();
      ParseQueryString(query, result);
      return result;
    }

    private static void ParseQueryString(string query, Dictionary<string, string> result)
    {
      if (query.Length == 0)
        return;

      // The whole query is HTML-decoded first, so "&amp;" separates pairs just as '&' does.
      var decoded = WebUtility.HtmlDecode(query);

      var decodedLength = decoded.Length;
      var namePos = 0;
      var first = true;

      // Each pass scans from namePos for the first '=' and the next '&'. Example: "a=1&b=x%20y"
      // yields a="1" with namePos 4, then b="x y" with no '&', which ends the loop.
      while (namePos <= decodedLength)
      {
        int valuePos = -1, valueEnd = -1;
        for (var q = namePos; q < decodedLength; q++)
        {
          if (valuePos == -1 && decoded[q] == '=')
          {
            valuePos = q + 1;
          }
          else if (decoded[q] == '&')
          {
            valueEnd = q;
            break;
          }
        }

        // Only the first pair may lose a leading '?', e.g. "??a=1" after the public method removed
        // the first one.
        if (first)
        {
          first = false;
          if (decoded[namePos] == '?')
            namePos++;
        }

        string name;
        // A segment without '=' is stored under the empty name with the whole segment as its
        // value, e.g. "flag" gives ""="flag".
        if (valuePos == -1)
        {
          name = null;
          valuePos = namePos;
        }
        else
        {
          name = WebUtility.UrlDecode(decoded.Substring(namePos, valuePos - namePos - 1));
        }
        // With no further '&' this is the last pair. A trailing '&', as in "a=1&", still makes one
        // more pass that adds ""="".
        if (valueEnd < 0)
        {
          namePos = -1;
          valueEnd = decoded.Length;
        }
        else
        {
          namePos = valueEnd + 1;
        }
        var value = WebUtility.UrlDecode(decoded.Substring(valuePos, valueEnd - valuePos));

        // Dictionary.Add throws ArgumentException on a repeated name, including two segments that
        // both lack '='.
        result.Add(name ?? "", value);
        if (namePos == -1)
          break;
      }
    }
    #endregion
  }
}
