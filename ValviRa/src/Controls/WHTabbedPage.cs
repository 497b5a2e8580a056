/*
 * Tabbed page that exposes a left navigation command, its parameter and a navigation icon as
 * bindable properties. Its public accessors are read-only, so values come through bindings or
 * styles. Subclasses can also set the command and icon through the protected property fields.
 */
namespace ValviRa.Controls
{
    using System.Windows.Input;

    using Xamarin.Forms;

    public class WHTabbedPage : TabbedPage
    {
        /// <summary>
        /// One-way: the page takes its value from the bound source.
        /// </summary>
        protected static readonly BindableProperty LeftNavigationCommandProperty = BindableProperty.Create(
            nameof(LeftNavigationCommand),
            typeof(ICommand),
            typeof(WHTabbedPage),
            null,
            BindingMode.OneWay);

        private static readonly BindableProperty LeftNavigationCommandParameterProperty =
            BindableProperty.Create(
                nameof(LeftNavigationCommandParameter),
                typeof(object),
                typeof(WHTabbedPage),
                null,
                BindingMode.OneWay);

        protected static readonly BindableProperty NavigationIconProperty =
            BindableProperty.Create(
                nameof(NavigationIcon),
                typeof(FileImageSource),
                typeof(WHTabbedPage),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Returns null until a value is bound or set, because null is the default given at
        /// registration.
        /// </summary>
        public ICommand LeftNavigationCommand => (ICommand)GetValue(LeftNavigationCommandProperty);

        public object LeftNavigationCommandParameter => GetValue(LeftNavigationCommandParameterProperty);

        /// <summary>
        /// Also null until bound or set.
        /// </summary>
        public FileImageSource NavigationIcon => (FileImageSource)GetValue(NavigationIconProperty);
    }
}
