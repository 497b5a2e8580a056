/*
 * Customizes the AppCompat toolbar of the app's navigation page. The title gets a display font
 * only for the exact title "ValviRa". The back icon can be replaced by an icon the current page
 * supplies, and taps on the navigation button are handled here. On a tap the keyboard is hidden,
 * and after a short delay the current page's LeftNavigationCommand runs for a WHModelPage or
 * WHTabbedPage; otherwise the page is popped. The toolbar lookup, font, listener and icon are all
 * redone on every layout pass.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Java.Lang;
using ValviRa.Android.Helpers;
using ValviRa.Controls;
using ValviRa.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using AWidget = Android.Widget;
using Color = Xamarin.Forms.Color;
using DatePicker = Xamarin.Forms.DatePicker;
using Object = Java.Lang.Object;
using Switch = Xamarin.Forms.Switch;

[assembly: ExportRenderer(typeof(WHNavigationPage), typeof(ValviRa.Android.Renderers.CustomNavigationPageRenderer))]
namespace ValviRa.Android.Renderers
{
    public class CustomNavigationPageRenderer : Xamarin.Forms.Platform.Android.AppCompat.NavigationPageRenderer, global::Android.Views.View.IOnClickListener
    {
        #region Overrides of Page

        public CustomNavigationPageRenderer(Context context)
            : base(context)
        {
        }

        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();
            UpdateToolbarFont();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            UpdateToolbarFont();
            base.OnLayout(changed, l, t, r, b);

            // The toolbar is found by the action_bar resource id. Registering this renderer as its
            // navigation click listener replaces the toolbar's previous listener, so back taps go
            // to OnClick.
            var toolbar = (AndroidX.AppCompat.Widget.Toolbar)FindViewById(Resource.Id.action_bar);
            if (toolbar != null)
            {
                toolbar.SetNavigationOnClickListener(this);
            }

            // This also runs with a null toolbar; every icon branch checks for a toolbar, so no
            // source is chosen and nothing is set.
            UpdateBackButtonIcon(toolbar);
        }

        private void UpdateBackButtonIcon(AndroidX.AppCompat.Widget.Toolbar toolbar)
        {
            FileImageSource fileImageSource = null;

            var modelPage = Element?.CurrentPage as WHModelPage;
            var tabbedPage = Element?.CurrentPage as WHTabbedPage;
            // WHModelPage is checked before WHTabbedPage. An icon is used only when
            // NavigationPage.GetHasBackButton is true for the current page.
            if (modelPage?.NavigationIcon != null && toolbar != null && NavigationPage.GetHasBackButton(Element.CurrentPage))
            {
                fileImageSource = modelPage.NavigationIcon;
            }
            else if (tabbedPage?.NavigationIcon != null && toolbar != null && NavigationPage.GetHasBackButton(Element.CurrentPage))
            {
                fileImageSource = tabbedPage.NavigationIcon;
            }

            Drawable backButtonDrawable = null;
            // The FileImageSource is passed to string.IsNullOrEmpty through its implicit
            // conversion to its File string.
            if (!string.IsNullOrEmpty(fileImageSource))
            {
                backButtonDrawable = GetFormsDrawable(fileImageSource);
            }

            // If no drawable can be resolved, the toolbar keeps the icon it already has.
            if (backButtonDrawable != null)
            {
                toolbar.NavigationIcon = backButtonDrawable;
            }
        }
        #endregion

        #region Implementation of IOnClickListener

        /// <summary>
        /// This is async void because the listener signature can't return a Task.
        /// </summary>
        public async void OnClick(global::Android.Views.View v)
        {
            Context.HideKeyboard(this);

            // There is a 200 ms wait between hiding the keyboard and running the navigation
            // action.
            await Task.Delay(200);
	
            var modelPage = Element?.CurrentPage as WHModelPage;
            // A WHModelPage with no command falls through to PopAsync. A WHTabbedPage with no
            // command does nothing.
            if (modelPage?.LeftNavigationCommand != null)
            {
                modelPage.LeftNavigationCommand.Execute(modelPage.LeftNavigationCommandParameter);
            }
            else
            {
                var tabbedPage = Element?.CurrentPage as WHTabbedPage;
                if (tabbedPage != null)
                {
                    tabbedPage.LeftNavigationCommand?.Execute(tabbedPage.LeftNavigationCommandParameter);
                }
                else
                {
                    Element?.PopAsync();
                }
            }
        }
        #endregion

        #region font
        private void UpdateToolbarFont()
        {
            var toolbar = (AndroidX.AppCompat.Widget.Toolbar)FindViewById(Resource.Id.action_bar);
            if (toolbar != null)
            {
                // A null title becomes an empty string, so the span below covers zero characters.
                var title = Element?.CurrentPage?.Title ?? "";
                var t = new SpannableString(title);
                // Only the exact title "ValviRa" gets the display font; every other title,
                // including an empty one, uses sans-serif.
                var type = Element?.CurrentPage?.Title?.Equals("ValviRa") == true
                    ? new TypefaceSpan(Context, "PlayfairDisplay-Regular.ttf", true)
                    : new TypefaceSpan(Context, "sans-serif", false);

                t.SetSpan(type, 0, t.Length(), SpanTypes.ExclusiveExclusive);
                toolbar.TitleFormatted = t;
            }
        }
        #endregion


        #region icon
        /// <summary>
        /// Resolves the icon in order: a drawable resource named by File, then a bitmap resource,
        /// then decoding File as a file path. It returns null when all three fail.
        /// </summary>
        private Drawable GetFormsDrawable(FileImageSource fileImageSource)
        {
            var source = fileImageSource.File;
            var resourceId = ResourceManager.GetDrawable(Context, source);
            if (resourceId == null)
            {
                var bitmap = ResourceManager.GetBitmap(Context.Resources, source) ?? BitmapFactory.DecodeFile(source);

                if (bitmap != null)
                {
                    resourceId = new BitmapDrawable(Context.Resources, bitmap);
                }
            }

            return resourceId;
        }

        #endregion
    }
}
