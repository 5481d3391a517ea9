/*
 * Lists the points of interest of one route and opens the buses page for the tapped one as a
 * further modal. Its binding context is a plain BaseViewModel, which gives the header its back and
 * home commands.
 */
using System.Collections.Generic;
using RalteVan.Models;
using RalteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsOfInterestPage : ContentPage
    {
        App app;

        public PointsOfInterestPage(App app, List<PointOfInterest> points)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.app = app;

            BindingContext = new BaseViewModel(app);

            ListViewPointsOfInterest.ItemsSource = points;
            ListViewPointsOfInterest.ItemSelected += ListViewPointsOfInterest_ItemSelected;
        }

        async void ListViewPointsOfInterest_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var point = e.SelectedItem as PointOfInterest;
            if (point != null)
            {
                // Clearing the selection lets the same row be tapped again later; the ItemSelected
                // with null that this raises is skipped by the check above.
                ListViewPointsOfInterest.SelectedItem = null;

                await app.OpenModal(new BusesPage(app, point));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            app.GoBack();
            return true;
        }
    }
}
