/*
 * Holds the text, image and styling for one advertisement. The constructor sizes the image from
 * the main page width at 16:9 and sets AspectFill. The write-only StyleAttributes can then
 * override these and set colors, font sizes and alignments from a "key=value&key=value" string.
 * All other properties are plain get/set, so callers may also assign them directly. Construction
 * reads Application.Current.MainPage, so a main page must exist first.
 */
using ValviRa.Model.Extensions;
using System;
using Xamarin.Forms;

namespace ValviRa.Interfaces
{
  /// <summary>
  /// represents HTML fragment for Advertisement and content format to show in the app
  /// </summary>
  public class AdContent
  {
    public AdContent()
    {
      ImageWidth = (int)Application.Current.MainPage.Width;
      // Example: a page width of 375 gives 375 * 9 / 16 = 210.9375, truncated to a height of 210.
      ImageHeight = (int)(Application.Current.MainPage.Width * 9 / 16);
      ImageContentMode = Aspect.AspectFill;
    }

    #region IAppAdContent
    public string AdUnitId { get; set; }
    public string BusinessLookupId { get; set; }
    public string Title { get; set; }
    public string MainImageUrl { get; set; }
    public string Line1 { get; set; }
    public string Line2 { get; set; }
    public string Line3 { get; set; }
    public string Position { get; set; }
    public string DetailText { get; set; }
    /// <summary>
    /// The raw string is not stored; each pair is applied in order, so a later key overrides an
    /// earlier one. Pairs that do not split into exactly two parts on '=' are skipped, unknown keys
    /// are ignored, and matching is case-sensitive.
    /// </summary>
    public string StyleAttributes
    {
      set
      {
        if (value != null)
        {
          var attributeCollection = value.Split('&');
          foreach (var kvp in attributeCollection)
          {
            var property = kvp.Split('=');
            if (property.Length == 2)
            {
              var key = property[0];
              var val = property[1];
              // The alignment is worked out for every pair but used only by the three Alignment
              // keys; a value other than left, center or right leaves Start.
              TextAlignment ta = TextAlignment.Start;
              if (key.EndsWith("Alignment", System.StringComparison.Ordinal))
              {
                if (Equals(val, "left"))
                  ta = TextAlignment.Start;
                else if (Equals(val, "center"))
                  ta = TextAlignment.Center;
                else if (Equals(val, "right"))
                  ta = TextAlignment.End;
              }
              switch (key)
              {
                // Color.FromHex parses the value; a malformed value yields whatever that library
                // returns.
                case "titleColor": TitleColor = Color.FromHex(val); break;
                case "titleFontSize": TitleFontSize = val; break;
                case "titleAlignment": TitleAlignment = ta; break;

                case "line1Color": Line1Color = Color.FromHex(val); break;
                case "line1FontSize": Line1FontSize = val; break;
                case "line1Alignment": Line1Alignment = ta; break;

                case "line2Color": Line2Color = Color.FromHex(val); break;
                case "line2FontSize": Line2FontSize = val; break;
                case "line2Alignment": Line2Alignment = ta; break;

                case "line3Color": Line3Color = Color.FromHex(val); break;
                case "line3FontSize": Line3FontSize = val; break;
                case "line3Alignment": Line3Alignment = ta; break;

                case "mainImgHeight":
                  // The out argument writes the backing field directly, and a failed parse sets it
                  // to 0. Example: "mainImgHeight=abc" replaces the width-based default with 0.
                  int.TryParse(val, out imageHeight);
                  break;
                case "mainImgWidth":
                  int.TryParse(val, out imageWidth);
                  break;
                case "mainImgContentMode":
                  // "Center" is mapped to AspectFit; any other unrecognized value keeps the
                  // current mode.
                  if (Equals(val, "AspectFill"))
                    ImageContentMode = Aspect.AspectFill;
                  else if (Equals(val, "AspectFit"))
                    ImageContentMode = Aspect.AspectFit;
                  else if (Equals(val, "Center"))
                    ImageContentMode = Aspect.AspectFit;
                  break;
              }
            }
          }
        }
      }
    }
    #endregion IAppAdContent

    #region IAppAdContentStyles
    /// <summary>
    /// Explicit backing fields let the int.TryParse calls in StyleAttributes write to them through
    /// out.
    /// </summary>
    int imageHeight;
    public int ImageHeight
    {
      get { return imageHeight; }
      set { imageHeight = value; }
    }

    int imageWidth;
    public int ImageWidth
    {
      get { return imageWidth; }
      set { imageWidth = value; }
    }

    public Aspect ImageContentMode { get; set; }
    public string ImageBorderColor { get; set; }

    public Color TitleColor { get; set; }

    public string TitleFontSize { get; set; }

    public TextAlignment TitleAlignment { get; set; }

    public Color Line1Color { get; set; }

    public string Line1FontSize { get; set; }

    public TextAlignment Line1Alignment { get; set; }

    public Color Line2Color { get; set; }

    public string Line2FontSize { get; set; }

    public TextAlignment Line2Alignment { get; set; }

    public Color Line3Color { get; set; }

    public string Line3FontSize { get; set; }

    public TextAlignment Line3Alignment { get; set; }
    #endregion IAppAdContentStyles
  }
}
