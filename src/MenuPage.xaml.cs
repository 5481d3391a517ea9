/*
 * The start page, with its own navigation bar hidden: its two buttons push the lines page, which
 * is handed the shared App, and the contact page onto the navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
    {
        App app;

        public MenuPage(App app)
        {
            NavigationPage.SetHasNavigationBar(this, false);

            InitializeComponent();

            this.app = app;
        }

        async void ButtonLines_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new LinesPage(app));
        }

        async void ButtonContact_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ContactPage());
        }
    }
}
