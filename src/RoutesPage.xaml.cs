/*
 * Lists the routes of one line and opens the tapped route's points of interest as a further modal,
 * the step before the buses page.
 */
using System.Collections.Generic;
using RalteVan.Models;
using RalteVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoutesPage : ContentPage
    {
        App app;

        public RoutesPage(App app, List<Route> routes)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.app = app;

            BindingContext = new BaseViewModel(app);

            ListViewRoutes.ItemsSource = routes;
            ListViewRoutes.ItemSelected += ListViewRoutes_ItemSelected;
        }

        async void ListViewRoutes_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var route = e.SelectedItem as Route;
            if (route != null)
            {
                // Clearing the selection lets the same row be chosen again; the null selection
                // this raises is skipped by the check above.
                ListViewRoutes.SelectedItem = null;

                await app.OpenModal(new PointsOfInterestPage(app, route.LsPontoInteresse));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            app.GoBack();
            // Returns true so the page does not pop itself as well; App.GoBack has already closed
            // the top modal or popped the stack.
            return true;
        }
    }
}
