using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;

namespace ValviRa.Android.Libraries.MonoDroidToolkit.ImageLoader
{
    /// <summary>
    /// Shows web images in image views. Downloads run off the main thread, the last decoded
    /// bitmaps stay in memory, and a bitmap is set only on a view still waiting for its address,
    /// so a recycled view never shows an older image.
    /// </summary>
    public class ImageLoader
    {
        readonly LruCache memoryCache;
        readonly HttpClient httpClient;
        readonly Dictionary<ImageView, string> wantedUrls = new Dictionary<ImageView, string>();
        readonly Handler mainHandler = new Handler(Looper.MainLooper);

        /// <summary>
        /// Keeps up to memoryCacheSize bitmaps and gives up on a download after timeoutSeconds.
        /// </summary>
        public ImageLoader(Context context, int memoryCacheSize, int timeoutSeconds)
        {
            memoryCache = new LruCache(memoryCacheSize);
            httpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(timeoutSeconds) };
        }

        /// <summary>
        /// Shows the image at url; until it arrives, or if it can't be had, the view shows
        /// defaultResId (a negative id leaves the view as it is).
        /// </summary>
        public void DisplayImage(string url, ImageView imageView, int defaultResId)
        {
            var cached = (Bitmap)memoryCache.Get(url);
            lock (wantedUrls)
            {
                if (cached != null)
                {
                    wantedUrls.Remove(imageView);
                }
                else
                {
                    wantedUrls[imageView] = url;
                }
            }

            if (cached != null)
            {
                imageView.SetImageBitmap(cached);
                return;
            }

            if (defaultResId >= 0)
            {
                imageView.SetImageResource(defaultResId);
            }

            Task.Run(async () =>
            {
                Bitmap bitmap = null;
                try
                {
                    using (var stream = await httpClient.GetStreamAsync(url).ConfigureAwait(false))
                    {
                        bitmap = BitmapFactory.DecodeStream(stream);
                    }
                }
                catch (Exception ex)
                {
                    Log.Debug("ImageLoader", $"could not load {url}: {ex.Message}");
                }

                if (bitmap == null)
                {
                    return;
                }

                memoryCache.Put(url, bitmap);
                mainHandler.Post(() =>
                {
                    lock (wantedUrls)
                    {
                        if (!wantedUrls.TryGetValue(imageView, out var wanted) || wanted != url)
                        {
                            return;
                        }
                        wantedUrls.Remove(imageView);
                    }
                    imageView.SetImageBitmap(bitmap);
                });
            });
        }
    }
}
