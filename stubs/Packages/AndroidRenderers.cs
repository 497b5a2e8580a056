// Stand-in for the Android renderers of SegmentedControl.FormsPlugin and ProgressRingControl.Forms.Plugin: the
// bases the Android head's own renderers derive from. The segmented control is a radio group whose checked
// button follows SelectedSegment both ways; the progress ring draws its ring.
using Android.Content;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms.Platform.Android;

namespace SegmentedControl.FormsPlugin.Android
{
    public class SegmentedControlRenderer : ViewRenderer<Abstractions.SegmentedControl, RadioGroup>
    {
        public SegmentedControlRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Abstractions.SegmentedControl> e)
        {
            base.OnElementChanged(e);

            if (e.NewElement == null)
                return;

            if (Control == null)
            {
                // The group gets no radio buttons here, so UpdateSelectedSegment finds none to
                // check; the plugin's renderer adds one per segment.
                var group = new RadioGroup(Context);
                group.CheckedChange += (sender, args) =>
                {
                    if (Element != null)
                        Element.SelectedSegment = args.CheckedId;
                };
                SetNativeControl(group);
            }
            UpdateSelectedSegment();
        }

        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (e.PropertyName == Abstractions.SegmentedControl.SelectedSegmentProperty.PropertyName)
                UpdateSelectedSegment();
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            Control?.Layout(0, 0, r - l, b - t);
        }

        void UpdateSelectedSegment()
        {
            if (Control?.GetChildAt(Element.SelectedSegment) is RadioButton button)
                button.Checked = true;
        }
    }
}

namespace ProgressRingControl.Forms.Plugin.Android
{
    public class ProgressRingRenderer : VisualElementRenderer<ProgressRing>
    {
        public ProgressRingRenderer()
        {
            SetWillNotDraw(false);
        }

        /// <summary>Draws the ring: a circle inset by half the ring's thickness, stroked that thick.</summary>
        protected override void OnDraw(Canvas canvas)
        {
            if (Element == null)
                return;

            var thickness = (float)Element.RingThickness * Context.Resources.DisplayMetrics.Density;
            using (var ring = new Path())
            using (var paint = new Paint { AntiAlias = true, StrokeWidth = thickness })
            {
                paint.SetStyle(Paint.Style.Stroke);
                // Only the full ring is drawn, in the paint's default color, whatever the
                // progress; the plugin's renderer also draws the progress arc.
                ring.AddCircle(Width / 2f, Height / 2f, System.Math.Min(Width, Height) / 2f - thickness / 2, Path.Direction.Cw);
                canvas.DrawPath(ring, paint);
            }
        }
    }
}
