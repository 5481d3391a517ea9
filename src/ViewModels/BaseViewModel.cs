/*
 * Base of the view models. It raises PropertyChanged for properties that derived classes set
 * through SetProperty, and turns the App's navigation helpers into header commands. It also holds
 * the App, so that derived classes can reach the shared lines and show the common connection-error
 * alert.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace RalteVan.ViewModels
{
    /// <summary>
    /// What every page's binding context shares: the busy flag and the header's back and home icons.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        protected readonly App app;

        bool isBusy;

        public BaseViewModel(App app)
        {
            this.app = app;
            BackCommand = new Command(async () => await app.GoBack());
            HomeCommand = new Command(async () => await app.GoHome());
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ICommand BackCommand { get; }

        public ICommand HomeCommand { get; }

        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>
        /// Raises PropertyChanged even when the value is unchanged; CallerMemberName fills in the
        /// calling property's name.
        /// </summary>
        protected void SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected Task ShowConnectionError()
        {
            return app.MainPage.DisplayAlert("Erro", "Não foi possível obter as informações. Verifique sua conexão.", "OK");
        }
    }
}
