/*
 * Builds the activity list screen: sets its page name, loads the XAML layout, then binds an
 * ActivityListViewModel that receives this page's Navigation.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

using Xamarin.Forms;

using FormsToolkit;

using ValviRa.Controls;
using ValviRa.Cells;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
	public partial class ActivityListPage : WHModelPage
	{
		public ActivityListPage()
		{
			pageName = "Activity List";
			InitializeComponent();
            this.BindingContext = new ActivityListViewModel(Navigation);
        }
	}
}
