/*
 * Shows the buses for one point of interest through a view model used as the page's binding
 * context, reloading them whenever the page appears. Tapping a bus opens a modal map for that bus
 * and point, and the back button is routed through the app.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using RalteVan.ViewModels;
using RalteVan.Models;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BusesPage : ContentPage
    {
        App app = null;
        BusesViewModel busesViewModel = null;
        PointOfInterest pointOfInterest = null;

        public BusesPage(
            App app, PointOfInterest pointOfInterest)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();

            this.app = app;
            this.pointOfInterest = pointOfInterest;
            this.busesViewModel = new BusesViewModel(app, pointOfInterest);

            this.BindingContext = this.busesViewModel;

            this.ListViewBuses.ItemSelected += ListViewBuses_ItemSelected;
        }

        async void ListViewBuses_ItemSelected(
            object sender, SelectedItemChangedEventArgs e)
        {
            var bus = e.SelectedItem as Bus;
            if (bus != null)
            {
                // Clearing the selection lets the same bus be tapped again; the ItemSelected event
                // this raises carries a null item, which the check above ignores.
                this.ListViewBuses.SelectedItem = null;
                await this.app.OpenModal(new MapPage(app, bus, pointOfInterest));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            this.app.GoBack();
            // Returning true stops the default back handling, so only the app's GoBack navigates.
            return true;
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, not just the first, so the list is reloaded each time.
            await this.busesViewModel.UpdateBuses();
        }
    }
}
