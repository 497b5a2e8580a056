// Stand-in for Android.Views, Android.Widget, Android.Webkit and Android.Animation (Mono.Android): a tree of
// views that keeps its state (text, checked, sizes, children) and raises its events, without drawing anything.
// Also the framework ids of Android.Resource.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Java.Lang;

namespace Android
{
    /// <summary>The framework's resource ids.</summary>
    public static class Resource
    {
        public static class Id
        {
            public const int Content = 0x01020002;
        }

        public static class Attribute
        {
            public const int StateEnabled = 0x0101009e;
            public const int StateChecked = 0x010100a0;
        }
    }
}

namespace Android.Views
{
    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 0x03,
        Right = 0x05,
        Center = 0x11,
    }

    [Register("android/view/View", DoNotGenerateAcw = true)]
    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; }

        public ViewGroup Parent { get; internal set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public ViewTreeObserver ViewTreeObserver { get; } = new ViewTreeObserver();

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Width { get; private set; }

        public int Height { get; private set; }

        public float Alpha { get; set; } = 1;

        public float ScaleY { get; set; } = 1;

        public bool HasTransientState { get; set; }

        public bool IsFocused { get; private set; }

        public event EventHandler<FocusChangeEventArgs> FocusChange;

        /// <summary>Places the view: sets its size and lets it lay out its children.</summary>
        public void Layout(int l, int t, int r, int b)
        {
            var changed = l != Left || t != Top || r - l != Width || b - t != Height;
            Left = l;
            Top = t;
            Width = r - l;
            Height = b - t;
            OnLayout(changed, l, t, r, b);
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDraw(Canvas canvas)
        {
        }

        /// <summary>
        /// Nothing is scheduled here. GlobalLayout fires only when DispatchOnGlobalLayout is
        /// called, unlike Android, where requesting layout leads to a layout pass.
        /// </summary>
        public void RequestLayout()
        {
        }

        public void SetWillNotDraw(bool willNotDraw)
        {
        }

        public virtual void SetBackgroundColor(Color color)
        {
        }

        public virtual void SetBackgroundResource(int resid)
        {
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>The part of the window not covered by the keyboard: the whole screen.</summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect)
        {
            var metrics = Context.Resources.DisplayMetrics;
            outRect.Set(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }

        public bool RequestFocus()
        {
            if (!IsFocused)
            {
                IsFocused = true;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            }
            return true;
        }

        public void ClearFocus()
        {
            if (IsFocused)
            {
                IsFocused = false;
                FocusChange?.Invoke(this, new FocusChangeEventArgs(false));
            }
        }

        /// <summary>
        /// A view whose Id was never set has Id 0 and is found by FindViewById(0). On Android an
        /// unset id is NO_ID (-1), and searching for it gives null.
        /// </summary>
        public virtual View FindViewById(int id) => Id == id ? this : null;

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        [Register("android/view/View$OnClickListener", "", "Android.Views.View/IOnClickListenerInvoker")]
        public interface IOnClickListener : IJavaObject
        {
            void OnClick(View v);
        }
    }

    [Register("android/view/ViewGroup", DoNotGenerateAcw = true)]
    public class ViewGroup : View
    {
        readonly List<View> children = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => children.Count;

        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// A child that already has a parent is moved here and stays in the old parent's list.
        /// Android throws IllegalStateException instead.
        /// </summary>
        public virtual void AddView(View child)
        {
            child.Parent = this;
            if (child.LayoutParameters == null)
                child.LayoutParameters = GenerateDefaultLayoutParams();
            children.Add(child);
        }

        public void RemoveView(View child)
        {
            if (children.Remove(child))
                child.Parent = null;
        }

        public void RemoveAllViews()
        {
            foreach (var child in children)
                child.Parent = null;
            children.Clear();
        }

        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public override View FindViewById(int id)
        {
            if (Id == id)
                return this;
            foreach (var child in children)
            {
                var found = child.FindViewById(id);
                if (found != null)
                    return found;
            }
            return null;
        }

        [Register("android/view/ViewGroup$LayoutParams", DoNotGenerateAcw = true)]
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    [Register("android/view/ViewTreeObserver", DoNotGenerateAcw = true)]
    public sealed class ViewTreeObserver : Java.Lang.Object
    {
        public event EventHandler GlobalLayout;

        /// <summary>Tells the listeners that the view tree has been laid out.</summary>
        public void DispatchOnGlobalLayout() => GlobalLayout?.Invoke(this, EventArgs.Empty);
    }
}

namespace Android.Widget
{
    [Register("android/widget/TextView", DoNotGenerateAcw = true)]
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public ICharSequence TextFormatted { get; set; }

        public string Text
        {
            get => TextFormatted?.ToString() ?? "";
            set => TextFormatted = new Java.Lang.String(value);
        }

        public Typeface Typeface { get; set; }

        public float TextSize { get; set; } = 14;

        public GravityFlags Gravity { get; set; }

        public Color CurrentTextColor { get; private set; }

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = tf;

        public void SetTextColor(Color color) => CurrentTextColor = color;

        /// <summary>
        /// The unit is ignored and the number is stored as given. Android converts it to pixels, so
        /// TextSize reads back in pixels.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;
    }

    [Register("android/widget/EditText", DoNotGenerateAcw = true)]
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    [Register("android/widget/Button", DoNotGenerateAcw = true)]
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    [Register("android/widget/CompoundButton", DoNotGenerateAcw = true)]
    public abstract class CompoundButton : Button
    {
        bool isChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value)
                    return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }
    }

    [Register("android/widget/CheckBox", DoNotGenerateAcw = true)]
    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context)
        {
        }
    }

    [Register("android/widget/RadioButton", DoNotGenerateAcw = true)]
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }
    }

    [Register("android/widget/LinearLayout", DoNotGenerateAcw = true)]
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    /// <summary>Radio buttons of which one is checked; checking one unchecks the others.</summary>
    [Register("android/widget/RadioGroup", DoNotGenerateAcw = true)]
    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override void AddView(View child)
        {
            base.AddView(child);
            if (child is RadioButton button)
                button.CheckedChange += (s, e) =>
                {
                    if (!e.IsChecked)
                        return;
                    for (var i = 0; i < ChildCount; i++)
                    {
                        if (GetChildAt(i) is RadioButton other && other != button)
                            other.Checked = false;
                    }
                    CheckedRadioButtonId = button.Id;
                    CheckedChange?.Invoke(this, new CheckedChangeEventArgs(button.Id));
                };
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId)
            {
                CheckedId = checkedId;
            }

            public int CheckedId { get; }
        }
    }

    [Register("android/widget/FrameLayout", DoNotGenerateAcw = true)]
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    [Register("android/widget/RelativeLayout", DoNotGenerateAcw = true)]
    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    [Register("android/widget/ListAdapter", "", "Android.Widget.IListAdapterInvoker")]
    public interface IListAdapter : IJavaObject
    {
        int Count { get; }
    }

    [Register("android/widget/ListView", DoNotGenerateAcw = true)]
    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }

        public int FirstVisiblePosition { get; set; }
    }

    [Register("android/widget/ProgressBar", DoNotGenerateAcw = true)]
    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        public Drawable ProgressDrawable { get; set; } = new Drawable();

        public ColorStateList ProgressTintList { get; set; }
    }

    [Register("android/widget/ImageView", DoNotGenerateAcw = true)]
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>The drawable resource shown, or 0.</summary>
        public int ImageResource { get; private set; }

        public void SetImageResource(int resId) => ImageResource = resId;
    }
}

namespace Android.Webkit
{
    [Register("android/webkit/WebView", DoNotGenerateAcw = true)]
    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public WebViewClient WebViewClient { get; private set; }

        public int ContentHeight { get; private set; }

        public void SetWebViewClient(WebViewClient client) => WebViewClient = client;
    }

    [Register("android/webkit/WebViewClient", DoNotGenerateAcw = true)]
    public class WebViewClient : Java.Lang.Object
    {
        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        [Obsolete("deprecated")]
        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;
    }
}

namespace Android.Animation
{
    /// <summary>Animates an int; on this device it goes straight to its end value on the main looper.</summary>
    [Register("android/animation/ValueAnimator", DoNotGenerateAcw = true)]
    public class ValueAnimator : Java.Lang.Object
    {
        readonly int to;

        ValueAnimator(int from, int to)
        {
            this.to = to;
            AnimatedValue = new Java.Lang.Integer(from);
        }

        public Java.Lang.Object AnimatedValue { get; private set; }

        public long Duration { get; private set; }

        public event EventHandler<AnimatorUpdateEventArgs> Update;

        public event EventHandler AnimationEnd;

        public static ValueAnimator OfInt(int from, int to) => new ValueAnimator(from, to);

        public ValueAnimator SetDuration(long duration)
        {
            Duration = duration;
            return this;
        }

        public void Start()
        {
            new Handler(Looper.MainLooper).Post(() =>
            {
                AnimatedValue = new Java.Lang.Integer(to);
                Update?.Invoke(this, new AnimatorUpdateEventArgs(this));
                AnimationEnd?.Invoke(this, EventArgs.Empty);
            });
        }

        public class AnimatorUpdateEventArgs : EventArgs
        {
            public AnimatorUpdateEventArgs(ValueAnimator animation)
            {
                Animation = animation;
            }

            public ValueAnimator Animation { get; }
        }
    }
}
