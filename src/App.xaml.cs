/*
 * Keeps what all pages share: the last downloaded lines, and the navigation helpers that pages and
 * view models call on this App instance. Drill-down pages open as modals over the NavigationPage
 * that holds the menu. So going back closes the top modal when one is open, and pops the
 * navigation stack otherwise.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RalteVan.Models;
using RalteVan.Services;
using RalteVan.Views;
using Xamarin.Forms;

namespace RalteVan
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            MainPage = new NavigationPage(new MenuPage(this));
        }

        /// <summary>
        /// The lines last downloaded; empty until the first download.
        /// </summary>
        public List<Line> Lines { get; set; } = new List<Line>();

        public Task OpenModal(Page page)
        {
            return MainPage.Navigation.PushModalAsync(page);
        }

        public Task CloseModal()
        {
            return MainPage.Navigation.PopModalAsync();
        }

        public Task GoBack()
        {
            if (MainPage.Navigation.ModalStack.Count > 0)
                return CloseModal();
            return MainPage.Navigation.PopAsync();
        }

        public async Task GoHome()
        {
            // Each modal is closed and awaited in turn, so the pop to the menu runs only once no
            // modal is left.
            while (MainPage.Navigation.ModalStack.Count > 0)
                await CloseModal();
            await MainPage.Navigation.PopToRootAsync();
        }

        /// <summary>
        /// Downloads the lines again when forced, otherwise only while none have been downloaded.
        /// </summary>
        public async Task UpdateLines(bool force)
        {
            if (force || Lines.Count == 0)
                Lines = await WebService.GetLines(WebService.LinesUrl);
        }
    }
}
