/*
 * Animates a task or payment row leaving the grouped TaskListView when the element raises
 * TaskStatusChanged. The row's height shrinks to 1 px over 225 ms. If the row is the only item in
 * its group, the group header shrinks and fades at the same time. When an animation ends, the item
 * or its whole group is removed from the backing lists, and once no animation is counted as
 * running, a message goes out through MessagingService. Cases that can't be animated send the
 * message at once.
 */
using System;
using System.Collections;
using Android.Animation;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FormsToolkit;
using ValviRa.Android.Renderers;
using ValviRa.Cells;
using ValviRa.Controls;
using ValviRa.Model;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using ListView = Xamarin.Forms.ListView;
using View = Android.Views.View;

[assembly: ExportRenderer(typeof(TaskListView), typeof(TaskListViewRenderer))]
namespace ValviRa.Android.Renderers
{
    public class TaskListViewRenderer : ListViewRenderer
    {
        /// <summary>
        /// Counts running row and header animations. FinishAnimation sends its message only when
        /// this count is 0.
        /// </summary>
        int animationsInProgress = 0;
        public TaskListViewRenderer(global::Android.Content.Context context) : base(context)
        {

        }

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);

            // The handler moves from the old element to the new one, so only the current list
            // drives animations.
            if (e.OldElement != null)
            {
                ((TaskListView)e.OldElement).TaskStatusChanged -= OnTaskStatusChanged;
            }

            if (e.NewElement != null)
            {
                ((TaskListView)e.NewElement).TaskStatusChanged += OnTaskStatusChanged;
            }
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            // Exceptions from the base layout are caught and ignored.
            try{
                base.OnLayout(changed, l, t, r, b);
            } catch(Exception){
            }
        }

        void OnTaskStatusChanged(object sender, TaskStatusChangedEventArgs e)
        {
            var task = e?.Task;
            var adapter = Control?.Adapter;
            var templatedItems = Element?.TemplatedItems;
            if (adapter != null)
            {
                AnimateCell(templatedItems, task);
            }
        }

        private void AnimateCell(ITemplatedItemsList<Cell> templatedItems, Task task)
        {
            // The message key depends on the item type: a Payment gets the payment key, and
            // everything else gets the task key.
            string messageKey = task is Payment ? "Payment_list_changed" : "Task_list_changed";

            if (templatedItems == null || task == null)
            {
                FinishAnimation(messageKey);
                return;
            }

            View header = null;
            float headerHeightFactor = 0;

            // The global index counts group header rows. GetGroupAndIndexOfItem gives the group
            // number and the item's position inside its group.
            var index = templatedItems.GetGlobalIndexOfItem(task);
            var groupAndIndex = templatedItems.GetGroupAndIndexOfItem(task);

            var list = templatedItems.ItemsSource as IList;
            if (list == null || list.Count <= groupAndIndex.Item1)
            {
                FinishAnimation(messageKey);
                return;
            }

            var groupNumber = groupAndIndex.Item1;
            var group = list[groupNumber] as IList;
            // The child position is the global index minus the first visible position, plus one.
            // For global index 5 with first visible 2, that is child 4. It is null when the row is
            // off screen, which ends the method without animation.
            var cell = Control.GetChildAt(index - Control.FirstVisiblePosition + 1);

            var groupByVendor = group as PaymentGrouping;
            // PaymentGrouping groups with IsByVendorOrByType set are not animated.
            if (groupByVendor?.IsByVendorOrByType == true || group == null || cell == null)
            {
                FinishAnimation(messageKey);
                return;
            }

            // HasTransientState keeps the ListView from recycling this row view while it animates.
            cell.HasTransientState = true;

            var native = (cell as LinearLayout)?.GetChildAt(0);
            var nativeElement = (native as INativeElementView)?.Element;
            var element = (nativeElement as ViewCell)?.View as TaskCellView;
            // The cell's TaskCellView, if there is one, has its bindings cleared before it
            // shrinks.
            element?.ClearBindings();

            // For a group's only item, the header is taken as the child one row above. In the
            // example above that is child 3, while the row is child 4. A negative position means
            // the header is off screen, so only the row animates.
            if (group.Count == 1)
            {
                var hPosition = index - Control.FirstVisiblePosition;
                if (hPosition >= 0)
                {
                    header = Control.GetChildAt(index - Control.FirstVisiblePosition);

                    if (header != null)
                    {
                        header.HasTransientState = true;

                        // The header height is expressed as a ratio of the row height. A 40 px
                        // header over an 80 px row gives 0.5.
                        headerHeightFactor = ((1.0f * header.Height) / cell.Height);
                    }
                }
            }
            var cellAnimation = ValueAnimator.OfInt(cell.Height, 1);
            cellAnimation.SetDuration(225);
            cellAnimation.Update += (o, animatorUpdateEventArgs) =>
            {
                var layoutParams = cell.LayoutParameters;
                layoutParams.Height = (int)animatorUpdateEventArgs.Animation.AnimatedValue;
                cell.LayoutParameters = layoutParams;
            };

            cellAnimation.AnimationEnd += (b, c) =>
            {
                // The single item is removed only when there is no header animation; otherwise
                // AnimateHeader removes the whole group. The count check skips the removal if the
                // group has already shrunk.
                if (header == null && group.Count > groupAndIndex.Item2)
                {
                    group.RemoveAt(groupAndIndex.Item2);
                }

                var layoutParams = cell.LayoutParameters;
                layoutParams.Height = 0;
                cell.LayoutParameters = layoutParams;
                animationsInProgress--;
                FinishAnimation(messageKey);
                cell.HasTransientState = false;
            };

            // The counter is raised before Start, so an ending animation never sees a count that
            // misses it.
            animationsInProgress++;
            cellAnimation.Start();
            if (header != null)
            {
                // The header animation starts after the row's, so the counter is 2 and the message
                // goes out only after the later of the two ends.
                AnimateHeader(header, headerHeightFactor, messageKey, list, groupNumber);
            }
        }

        private void AnimateHeader(View header, float headerHeightFactor, string messageKey, IList groups, int groupNumber)
        {
            var originalHeaderHeight = header.Height;
            var headerAnimation = ValueAnimator.OfInt(header.Height, 1);
            headerAnimation.SetDuration(225);
            headerAnimation.Update += (o, animatorUpdateEventArgs) =>
            {
                // Alpha is the animated value over the starting height. At 20 of an original 40
                // px, the alpha is 0.5.
                header.Alpha = ((float)animatorUpdateEventArgs.Animation.AnimatedValue) / originalHeaderHeight;

                var layoutParams = header.LayoutParameters;
                layoutParams.Height = (int)(((float)animatorUpdateEventArgs.Animation.AnimatedValue) * headerHeightFactor);
                header.LayoutParameters = layoutParams;
                header.RequestLayout();

            };

            headerAnimation.AnimationEnd += (b, c) =>
            {
                var layoutParams = header.LayoutParameters;
                layoutParams.Height = 0;
                header.LayoutParameters = layoutParams;

                // The whole group is removed from the outer list if its index is still in range.
                if (groups.Count > groupNumber)
                {
                    groups.RemoveAt(groupNumber);
                }

                animationsInProgress--;
                FinishAnimation(messageKey);


                // Alpha and transient state are restored after the header is collapsed to 0
                // height.
                header.Alpha = 1;
                header.HasTransientState = false;
            };

            animationsInProgress++;
            headerAnimation.Start();
        }


        /// <summary>
        /// Calls from early returns also send the message, but only while no other animation is
        /// running.
        /// </summary>
        private void FinishAnimation(string messageKey)
        {
            if (animationsInProgress == 0)
            {
                MessagingService.Current.SendMessage(messageKey);
            }
        }

    }
}
