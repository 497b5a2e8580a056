/*
 * Page for choosing a wedding: it binds a WeddingSelectViewModel built with the page's navigation
 * and exposes that view model's wedding list through WeddingInfos.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ValviRa.Controls;
using ValviRa.ViewModel;
using ValviRa.Model;
using ValviRa.Behaviors;
using ValviRa.Helpers;
using ValviRa.ViewModel.Wedding;
using MvvmHelpers;
using ValviRa.Model.Server_Requests;
using System.Collections;

namespace ValviRa.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WeddingSelectPage : WHModelPage
    {
        public WeddingSelectPage()
        {
            pageName = "Wedding Select";
            InitializeComponent();

            BindingContext = new WeddingSelectViewModel(Navigation);
            Title = "Select Wedding";
        }

        public IEnumerable<WeddingInfo> WeddingInfos
        {
            // Yields null when ViewModel is not a WeddingSelectViewModel.
            get => (ViewModel as WeddingSelectViewModel)?.WeddingInfos;
            set
            {
                // A null value or another view model type leaves the list untouched; otherwise the
                // existing collection's contents are replaced in place, so anything bound to that
                // collection keeps seeing it.
                if (ViewModel is WeddingSelectViewModel vm && value != null)
                    vm.WeddingInfos.ReplaceRange(value);
            }
        }
    }
}
