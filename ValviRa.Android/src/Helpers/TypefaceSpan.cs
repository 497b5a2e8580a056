/*
 * A text span that draws its characters with a chosen typeface, loaded either from an app asset
 * file or by family name. Typefaces are shared through a static cache keyed by that name, so spans
 * with the same name reuse one Typeface instead of loading it again.
 */
using Android.Content;
using Android.Graphics;
using Android.Text.Style;
using Android.Text;
using Android.Util;
using Java.Lang;
using TypefaceStyle = Android.Graphics.TypefaceStyle;

namespace ValviRa.Android.Helpers
{
    public class TypefaceSpan : MetricAffectingSpan
    {
        /// <summary>
        /// Holds at most 12 entries, and the least recently used ones are evicted.
        /// </summary>
        private static LruCache sTypefaceCache = new LruCache(12);
        private Typeface mTypeface;

        public TypefaceSpan(Context context, string typefaceName, bool isFontFile = false) : base()
        {
            mTypeface = GetTypeface(context, typefaceName, isFontFile);
        }

        public static Typeface GetTypeface(Context context, string name, bool isFontFile)
        {
            // The key ignores isFontFile, so an asset path and a family name that are the same
            // string share one entry.
            Typeface tf = (Typeface)sTypefaceCache.Get(name);
            if (tf == null)
            {
                if (isFontFile)
                {
                    tf = Typeface.CreateFromAsset(context.ApplicationContext.Assets, name);
                }
                else
                {
                    tf = Typeface.Create(name, TypefaceStyle.Normal);
                }

                sTypefaceCache.Put(name, tf);
            }
            return tf;
        }

        /// <summary>
        /// Measuring and drawing both set the same typeface, so text widths match the drawn glyphs.
        /// Subpixel text is enabled in both.
        /// </summary>
        public override void UpdateMeasureState(TextPaint p)
        {
            p.SetTypeface(mTypeface);
            p.Flags |= PaintFlags.SubpixelText;
        }

        public override void UpdateDrawState(TextPaint tp)
        {
            tp.SetTypeface(mTypeface);
            tp.Flags |= PaintFlags.SubpixelText;
        }
    }
}
