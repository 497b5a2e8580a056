/*
 * Builds the "More List" page from its XAML, then binds it to a MoreViewModel holding the page's
 * navigation.
 */
using System.Collections.Generic;

using Xamarin.Forms;

using ValviRa.Controls;
using ValviRa.ViewModel;

namespace ValviRa.Pages
{
    public partial class MorePage : WeddingPageBase
    {
        public MorePage()
        {
            pageName = "More List";
            InitializeComponent();

            BindingContext = new MoreViewModel(Navigation);
        }
    }
}
