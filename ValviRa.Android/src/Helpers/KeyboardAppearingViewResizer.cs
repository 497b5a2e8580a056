/*
 * Keeps an activity's root content view sized to the visible part of the window, so the on-screen
 * keyboard shrinks the layout instead of covering it. The constructor hooks the content view's
 * global-layout event. On each layout pass the visible height is measured. When it differs from
 * the previous value, it is written into the view's frame layout parameters and a
 * "KeyboardChanged" message is broadcast.
 */
using Android.App;
using Android.Views;
using Android.Widget;
using FormsToolkit;

namespace ValviRa.Android.Helpers
{
    public class KeyboardAppearingViewResizer
    {
        private readonly View mChildOfContent;
        private int usableHeightPrevious;
        private readonly FrameLayout.LayoutParams frameLayoutParams;

        /// <summary>
        /// No reference is kept here. The instance is reached only through the layout handler it
        /// registers.
        /// </summary>
        public static void AssistActivity(Activity activity)
        {
            KeyboardAppearingViewResizer keyboardAppearingViewResizer = new KeyboardAppearingViewResizer(activity);
        }

        private KeyboardAppearingViewResizer(Activity activity)
        {
            FrameLayout content = (FrameLayout)activity.FindViewById(global::Android.Resource.Id.Content);
            if (content != null)
            {
                this.mChildOfContent = content.GetChildAt(0);
            }

            if (this.mChildOfContent != null)
            {
                var viewTreeObserver = this.mChildOfContent.ViewTreeObserver;
                if (viewTreeObserver != null)
                {
                    viewTreeObserver.GlobalLayout += (sender, e) =>
                    {
                        possiblyResizeChildOfContent();
                    };
                }
                this.frameLayoutParams = (FrameLayout.LayoutParams)mChildOfContent.LayoutParameters;
            }
        }

        private void possiblyResizeChildOfContent()
        {
            int usableHeightNow = computeUsableHeight();
            // usableHeightPrevious starts at 0, so the first layout pass always applies a height.
            // Skipping unchanged heights stops the relayout requested below from resizing again on
            // the layout pass it causes.
            if (usableHeightNow != usableHeightPrevious)
            {
                frameLayoutParams.Height = usableHeightNow;

                this.mChildOfContent.RequestLayout();

                MessagingService.Current.SendMessage("KeyboardChanged");

                usableHeightPrevious = usableHeightNow;
            }
        }

        private int computeUsableHeight()
        {
            var frame = new global::Android.Graphics.Rect();
            this.mChildOfContent.GetWindowVisibleDisplayFrame(frame);

            // Height of the visible window area. For example, top 0 and bottom 1200 give 1200.
            return (frame.Bottom - frame.Top);
        }
    }
}
