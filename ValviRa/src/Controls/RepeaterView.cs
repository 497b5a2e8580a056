using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace ValviRa.Controls
{
    /// <summary>
    /// Stack that shows one ItemTemplate view per item of ItemsSource, for short lists inside a
    /// scrolling page. The views are built again whenever the source or its contents change.
    /// </summary>
    public class RepeaterView : StackLayout
    {
        /// <summary>
        /// The source's type only decides whether item changes are tracked. If it raises no
        /// collection-change events, the views are rebuilt only when ItemsSource or ItemTemplate is
        /// set again.
        /// </summary>
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), propertyChanged: OnItemTemplateChanged);

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        /// <summary>
        /// Moves the change handler from the old source to the new one, so a replaced collection
        /// can no longer rebuild this view.
        /// </summary>
        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var repeater = (RepeaterView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= repeater.OnCollectionChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += repeater.OnCollectionChanged;

            repeater.CreateItemViews();
        }

        static void OnItemTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((RepeaterView)bindable).CreateItemViews();
        }

        /// <summary>
        /// Any change, even a single added item, rebuilds every item view from scratch.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            CreateItemViews();
        }

        void CreateItemViews()
        {
            // The stack is cleared before the null check, so a null source or template leaves it
            // empty rather than showing stale views.
            Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
                return;

            foreach (var item in ItemsSource)
            {
                // The template's root must be a View, or this cast throws.
                var view = (View)ItemTemplate.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
