/*
 * Attaches a WebViewClient to the native WebView of an ExtendedWebView. When a page finishes
 * loading, the client sets the element's HeightRequest to the page's content height. It opens
 * well-formed absolute URLs that don't start with "file" through Device.OpenUri. For every
 * navigation it returns true, so the WebView itself never loads the requested URL. The nested
 * client reads the element through a static field set by the latest OnElementChanged.
 */
using System;
using System.Threading.Tasks;
using Android.Webkit;
using ValviRa.Android.Renderers;
using ValviRa.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using WebView = Xamarin.Forms.WebView;

[assembly: ExportRenderer(typeof(ExtendedWebView), typeof(ExtendedWebViewRenderer))]
namespace ValviRa.Android.Renderers
{
    public class ExtendedWebViewRenderer : WebViewRenderer
    {
        /// <summary>
        /// This field is static, so it is shared by every renderer instance and holds whichever
        /// element was set last.
        /// </summary>
        static ExtendedWebView _xwebView;
        global::Android.Webkit.WebView _webView;

        public ExtendedWebViewRenderer(global::Android.Content.Context context) : base(context){}
        
        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
   
            _xwebView = e.NewElement as ExtendedWebView;
            _webView = Control;

            // The client is attached only when there was no previous element, not when the
            // renderer is re-targeted.
            if (e.OldElement == null)
            {
                _webView.SetWebViewClient(new ExtendedWebViewClient());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _xwebView = null;
                _webView = null;
            }

            base.Dispose(disposing);
        }
       
        class ExtendedWebViewClient : WebViewClient
        {
            public override async void OnPageFinished(global::Android.Webkit.WebView view, string url)
            {
                if (_xwebView != null)
                {
                    try
                    {
                        int count = 10;
                        // Polls up to 10 times, 100 ms apart (about one second), while
                        // ContentHeight is 0. It then uses whatever value it has, which may still
                        // be 0.
                        while (view.ContentHeight == 0 && count-- > 0)
                            await Task.Delay(100);

                        _xwebView.HeightRequest = view.ContentHeight;
                    }
                    catch
                    {
                    }
                    
                }

                
                base.OnPageFinished(view, url);
            }

            [Obsolete("deprecated")]
            public override bool ShouldOverrideUrlLoading(global::Android.Webkit.WebView view, string url)
            {
                var isValid = Uri.IsWellFormedUriString(url, UriKind.Absolute);
                // Malformed URLs and URLs starting with "file" (any case) are neither opened
                // externally nor loaded.
                if (isValid && !url.StartsWith("file", StringComparison.OrdinalIgnoreCase))
                {
                    Device.OpenUri(new Uri(url));
                }

                // Always returning true tells the WebView that the app has handled the navigation.
                return true;
            }
    }  
    }
}
