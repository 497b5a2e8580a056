/*
 * Hosts a business detail screen backed by a BusinessDetailViewModel created with the page's
 * Navigation. Callers set Business, SearchPosition and SearchLocation on the page, which passes
 * them to that view model. Appearing loads the map when a business is set and resumes the
 * carousel; disappearing stops it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsToolkit;
using ValviRa.Model.Server_Requests;
using ValviRa.Pages.Vendors;
using ValviRa.ViewModel;
using Xamarin.Essentials;
using ValviRa.Services;

namespace ValviRa.Pages
{
  public partial class BusinessDetailPage : VendorPageBase
  {
    public BusinessDetailPage()
    {
      pageName = "Business Detail";
      InitializeComponent();
      BindingContext = new BusinessDetailViewModel(Navigation);
    }
    /// <summary>
    /// Hides the base member; the setter is silently ignored, and the getter returns null, when
    /// ViewModel is not a BusinessDetailViewModel.
    /// </summary>
    public new BusinessInfo Business
    {
      set
      {
        var viewModel = ViewModel as BusinessDetailViewModel;
        if (viewModel != null)
        {
          viewModel.Business = value;
        }
      }
      get
      {
        return (ViewModel as BusinessDetailViewModel)?.Business;
      }
    }

    public new int? SearchPosition
    {
      set
      {
        var viewModel = ViewModel as BusinessDetailViewModel;
        if (viewModel != null)
        {
          viewModel.SearchPosition = value;
        }
      }
      get
      {
        return (ViewModel as BusinessDetailViewModel)?.SearchPosition;
      }
    }

    /// <summary>
    /// Write-only: there is no getter.
    /// </summary>
    public GeoNamesLocation SearchLocation
    {
      set
      {
        var viewModel = ViewModel as BusinessDetailViewModel;
        if (viewModel != null)
        {
          viewModel.SearchLocation = value;
        }
      }
    }


    protected async override void OnAppearing()
    {
      base.OnAppearing();
      // The map is loaded only once a business has been assigned.
      if (((BusinessDetailViewModel)ViewModel).Business != null)
      {
        LoadMap();
      }
      ((BusinessDetailViewModel)ViewModel).ResumeCarousel();
    }

    protected override void OnDisappearing()
    {
      // Stops the carousel while hidden; OnAppearing resumes it.
      base.OnDisappearing();
      ((BusinessDetailViewModel)ViewModel).StopCarousel();
    }

  }
}
