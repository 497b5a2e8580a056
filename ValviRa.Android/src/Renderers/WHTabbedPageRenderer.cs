/*
 * Colors the bottom navigation bar of WHTabbedPage. After the base renderer builds the page, the
 * first BottomNavigationView found by a depth-first search of the view tree gets one color state
 * list for both icon tint and label color. Checked items use black, and other enabled items use
 * gray.
 */
using System;
using AndroidX.RecyclerView.Widget;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Google.Android.Material.BottomNavigation;
using ValviRa.Android.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppCompat;
using Color = Android.Graphics.Color;

[assembly: ExportRenderer(typeof(ValviRa.Controls.WHTabbedPage), typeof(WHTabbedPageRenderer))]
namespace ValviRa.Android.Renderers
{
    public class WHTabbedPageRenderer : Xamarin.Forms.Platform.Android.AppCompat.TabbedPageRenderer
    {
        #region Constructors

        public WHTabbedPageRenderer(Context context)
            : base(context)
        {
        }
        #endregion Constructors

        #region Overrides of VisualElementRenderer<TabbedPage,BottomNavigationView>

        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);

            // Skipped when the renderer has no view group or the group has no children yet.
            if (ViewGroup != null && ViewGroup.ChildCount > 0)
            {
                var navigationView = FindView<BottomNavigationView>(ViewGroup);
                if (navigationView != null)
                {
                    // A ColorStateList uses the first state set that matches, in order, so an item
                    // that is both checked and enabled gets black.
                    var states = new[] { new[] { global::Android.Resource.Attribute.StateChecked }, new[] { global::Android.Resource.Attribute.StateEnabled }, };

                    var colors = new[] { (int)Color.Black, (int)Color.Gray };

                    var navigationViewColorStateList = new ColorStateList(states, colors);
                    navigationView.ItemIconTintList = navigationViewColorStateList;
                    navigationView.ItemTextColor = navigationViewColorStateList;
                }
            }
        }

        /// <summary>
        /// Searches depth first in preorder and returns the first descendant of type T. The root
        /// itself is not tested. It returns null when the group is null, empty or holds no match.
        /// </summary>
        internal static T FindView<T>(global::Android.Views.ViewGroup viewGroup) where T : global::Android.Views.View
        {
            if (viewGroup == null || viewGroup.ChildCount == 0)
            {
                return default(T);
            }

            for (var i = 0; i < viewGroup.ChildCount; i++)
            {
                var child = viewGroup.GetChildAt(i);
                var view = child as T;
                if (view != null)
                {
                    return view;
                }

                // A child that is both a T and a ViewGroup has already been returned above; only
                // non-matching groups are searched further.
                if (child is global::Android.Views.ViewGroup)
                {
                    var found = FindView<T>(child as global::Android.Views.ViewGroup);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return default(T);
        }
       
    }

    #endregion Overrides of VisualElementRenderer<TabbedPage,BottomNavigationView>
}
