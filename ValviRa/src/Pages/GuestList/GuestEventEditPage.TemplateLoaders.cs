/*
 * Builds the visual content for two item templates of the guest event edit page.
 * FoodOptionItemTemplate creates a vertical container holding a white, tappable row with a name
 * label, followed by a section divider. Tapping the row sends the row's GuestFoodOption to
 * EditFoodOptionCommand, which is read from the binding context of the element named
 * guestEventEditPage. Reference and static-resource lookups are resolved through service
 * providers. Each provider's target chain lists the elements under construction, innermost first,
 * followed by parentValues. GuestGroupItemTemplate hands its work to the page's
 * CreateGuestGroupTemplate, so root must be set before it loads.
 */
using System;
using System.Reflection;
using System.Xml;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Xaml.Internals;
using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.ViewModel.GuestList;
using ValviRa.Model;

namespace ValviRa.Pages.GuestList
{
	public partial class GuestEventEditPage : GuestEventPageBase
	{
		sealed class FoodOptionItemTemplate
		{
			/// <summary>
			/// Ancestor objects that are appended after this template's own elements in each target
			/// chain. Must be non-null before LoadDataTemplate runs, because reading its Length
			/// throws otherwise.
			/// </summary>
			internal object[] parentValues;
			internal GuestEventEditPage root;

			/// <summary>
			/// Returns a fresh element tree on every call. Controls are created first, then
			/// configured, and they are attached to their parents only at the end.
			/// </summary>
			internal object LoadDataTemplate()
			{
				var bindingExtension = new BindingExtension();
				var referenceExtension = new ReferenceExtension();
				var bindingExtension1 = new BindingExtension();
				var tapGestureRecognizer = new TapGestureRecognizer();
				var bindingExtension2 = new BindingExtension();
				var staticResourceExtension = new StaticResourceExtension();
				var label = new Label();
				var stackLayout = new StackLayout();
				var sectionDivider = new SectionDivider();
				var item = new StackLayout();
				// Each item gets its own name scope, so registering "Item" in every generated row
				// never collides with the same name in other rows.
				var nameScope2 = new NameScope();
				NameScope.SetNameScope(item, nameScope2);
				((INameScope)nameScope2).RegisterName("Item", item);
				// Keeps any StyleId already present and only fills in the name when none is set.
				if (item.StyleId == null)
				{
					item.StyleId = "Item";
				}
				item.Orientation = StackOrientation.Vertical;
				item.Padding = new Thickness(0.0);
				item.Margin = new Thickness(0.0);
				item.Spacing = 0.0;
				stackLayout.Orientation = StackOrientation.Horizontal;
				stackLayout.BackgroundColor = Color.White;
				stackLayout.Padding = new Thickness(10.0);
				stackLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
				// The typed binding on path "." returns the binding context itself, so the command
				// parameter is the GuestFoodOption shown in this row.
				bindingExtension.Path = ".";
				bindingExtension.TypedBinding = new TypedBinding<GuestFoodOption, GuestFoodOption>((GuestFoodOption e) =>
				{
					return (e, true);
				}, null, null);
				BindingBase guestFoodOption = ((IMarkupExtension<BindingBase>)bindingExtension).ProvideValue(null);
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandParameterProperty, guestFoodOption);
				referenceExtension.Name = "guestEventEditPage";
				var referenceExtension1 = referenceExtension;
				var serviceProvider = new XamlServiceProvider();
				var valueTargetProvider1 = serviceProvider;
				Type type = typeof(IProvideValueTarget);

				// The chain holds the binding extension, tap recognizer, row, item and then the
				// parents. For example, with two parentValues the array has 6 slots, and the
				// parents sit at indices 4 and 5.
				object[] array = new object[parentValues.Length + 4];
				Array.Copy(parentValues, 0, array, 4, parentValues.Length);
				array[0] = bindingExtension1;
				array[1] = tapGestureRecognizer;
				array[2] = stackLayout;
				array[3] = item;

				// Targets BindingExtension.Source, so the reference to guestEventEditPage is
				// resolved through this chain and nameScope2.
				var valueTargetProvider = new SimpleValueTargetProvider(array, typeof(BindingExtension).GetRuntimeProperty("Source"), nameScope2);
				object obj1 = valueTargetProvider;
				valueTargetProvider1.Add(type, valueTargetProvider);
				serviceProvider.Add(typeof(IReferenceProvider), obj1);
				var xamlServiceProvider = serviceProvider;
				Type type1 = typeof(IXamlTypeResolver);
				var xmlNamespaceResolver = new XmlNamespaceResolver();
				xmlNamespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
				xmlNamespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				xmlNamespaceResolver.Add("guestList", "clr-namespace:ValviRa.Pages.GuestList;assembly=WH-Shared");
				xmlNamespaceResolver.Add("converters", "clr-namespace:ValviRa.Converters;assembly=WH-Shared");
				xmlNamespaceResolver.Add("controls", "clr-namespace:ValviRa.Controls;assembly=WH-Shared");
				xmlNamespaceResolver.Add("guestList1", "clr-namespace:ValviRa.ViewModel.GuestList;assembly=WH-Shared");
				xmlNamespaceResolver.Add("model", "clr-namespace:ValviRa.Model;assembly=WH-Shared");
				xamlServiceProvider.Add(type1, new XamlTypeResolver(xmlNamespaceResolver, typeof(GuestEventEditPage.FoodOptionItemTemplate).GetTypeInfo().Assembly));
				serviceProvider.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(new XmlLineInfo(121, 62)));
				// Source comes from the referenced element rather than from the item, so the
				// command is found on that element's BindingContext.
				bindingExtension1.Source = ((IMarkupExtension)referenceExtension1).ProvideValue(serviceProvider);
				bindingExtension1.Path = "BindingContext.EditFoodOptionCommand";
				BindingBase bindingBase = ((IMarkupExtension<BindingBase>)bindingExtension1).ProvideValue(null);
				tapGestureRecognizer.SetBinding(TapGestureRecognizer.CommandProperty, bindingBase);
				stackLayout.GestureRecognizers.Add(tapGestureRecognizer);
				bindingExtension2.Path = "Name";
				// The getter yields (Name, true), or the default (null, false) when the item is
				// null. The setter ignores a null item. The handler entry watches "Name" on the
				// item itself so the label refreshes when it changes.
				bindingExtension2.TypedBinding = new TypedBinding<GuestFoodOption, string>((GuestFoodOption e) =>
				{
					return e != null ? (e.Name, true) : default((string, bool));
				}, (GuestFoodOption e, string g) =>
				{
					if (e != null)
					{
						e.Name = g;
					}
				}, new Tuple<Func<GuestFoodOption, object>, string>[]
				{
					new Tuple<Func<GuestFoodOption, object>, string>((GuestFoodOption e) =>
					{
						return e;
					}, "Name")
				});
				BindingBase bindingBase1 = ((IMarkupExtension<BindingBase>)bindingExtension2).ProvideValue(null);
				label.SetBinding(Label.TextProperty, bindingBase1);
				label.SetValue(View.HorizontalOptionsProperty, LayoutOptions.StartAndExpand);
				staticResourceExtension.Key = "WHListItemTextStyle";
				var staticResourceExtension1 = staticResourceExtension;
				var serviceProvider4 = new XamlServiceProvider();
				var valueTargetProvider4 = serviceProvider4;
				Type type2 = typeof(IProvideValueTarget);

				// This chain is one entry shorter than the first: label, row, item, then the
				// parents, targeting the Style property.
				object[] array4 = new object[parentValues.Length + 3];
				Array.Copy(parentValues, 0, array4, 3, parentValues.Length);
				array4[0] = label;
				array4[1] = stackLayout;
				array4[2] = item;

				var valueTargetProvider3 = new SimpleValueTargetProvider(array4, VisualElement.StyleProperty, nameScope2);
				object obj4 = valueTargetProvider3;
				valueTargetProvider4.Add(type2, valueTargetProvider3);
				serviceProvider4.Add(typeof(IReferenceProvider), obj4);
				var xamlServiceProvider2 = serviceProvider4;
				Type type3 = typeof(IXamlTypeResolver);
				var xmlNamespaceResolver2 = new XmlNamespaceResolver();
				xmlNamespaceResolver2.Add("", "http://xamarin.com/schemas/2014/forms");
				xmlNamespaceResolver2.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
				xmlNamespaceResolver2.Add("guestList", "clr-namespace:ValviRa.Pages.GuestList;assembly=WH-Shared");
				xmlNamespaceResolver2.Add("converters", "clr-namespace:ValviRa.Converters;assembly=WH-Shared");
				xmlNamespaceResolver2.Add("controls", "clr-namespace:ValviRa.Controls;assembly=WH-Shared");
				xmlNamespaceResolver2.Add("guestList1", "clr-namespace:ValviRa.ViewModel.GuestList;assembly=WH-Shared");
				xmlNamespaceResolver2.Add("model", "clr-namespace:ValviRa.Model;assembly=WH-Shared");
				xamlServiceProvider2.Add(type3, new XamlTypeResolver(xmlNamespaceResolver2, typeof(GuestEventEditPage.FoodOptionItemTemplate).GetTypeInfo().Assembly));
				serviceProvider4.Add(typeof(IXmlLineInfoProvider), new XmlLineInfoProvider(new XmlLineInfo(129, 44)));
				// The cast throws InvalidCastException if the resource found under
				// WHListItemTextStyle is not a Style.
				label.Style = (Style)staticResourceExtension1.ProvideValue(serviceProvider4);
				label.SetValue(Label.VerticalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("Center"));
				// Thickness(10, 5) gives 10 on the left and right and 5 on the top and bottom.
				label.SetValue(View.MarginProperty, new Thickness(10.0, 5.0));
				stackLayout.Children.Add(label);
				// The row is added before the divider, so the divider is drawn under each food
				// option.
				item.Children.Add(stackLayout);
				item.Children.Add(sectionDivider);
				return item;
			}
		}
		sealed partial class GuestGroupItemTemplate
		{
			internal object[] parentValues;
			internal GuestEventEditPage root;

			/// <summary>
			/// Builds new content from the DataTemplate returned by root's
			/// CreateGuestGroupTemplate. It throws if root is null, and parentValues is not read
			/// here.
			/// </summary>
			internal object LoadDataTemplate() => root.CreateGuestGroupTemplate().CreateContent();
		}
	}
}
