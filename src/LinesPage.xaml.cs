/*
 * Lists lines for searching, taken from the App's cached lines when any exist or else fetched from
 * the web service, and opens a modal routes page for a tapped line. The view model loads and
 * filters, while the page wires events and passes selections and back presses to App.
 */
using RalteVan.Services;
using RalteVan.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LinesPage : ContentPage
    {
        App app;

        LinesViewModel linesViewModel;

        public LinesPage(App app)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.app = app;

            linesViewModel = new LinesViewModel(app);

            BindingContext = linesViewModel;

            ListViewLines.ItemSelected += ListViewLines_ItemSelected;

            if (app.Lines.Count > 0)
                linesViewModel.GetLinesFromApp();
            else
                linesViewModel.GetLinesFromService(WebService.LinesUrl);
        }

        async void ListViewLines_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var line = e.SelectedItem as Models.Line;
            if (line != null)
            {
                // Clearing the selection lets the same row be tapped again; it also re-raises this
                // handler with a null item, which the check above skips.
                ListViewLines.SelectedItem = null;

                await app.OpenModal(new RoutesPage(app, line.LsRoteiro));
            }
        }

        void SearchBarLine_TextChanged(object sender, TextChangedEventArgs e)
        {
            linesViewModel.FilterLines(e.NewTextValue);
        }

        protected override bool OnBackButtonPressed()
        {
            app.GoBack();

            // Returning true marks the press as handled, so only App.GoBack acts on it.
            return true;
        }

        public enum Type
        {
            Lines,
            Routes,
            PointsOfInterest,
            Buses
        }
    }
}
