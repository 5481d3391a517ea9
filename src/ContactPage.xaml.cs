/*
 * Builds a contact form in code and posts the user's message through WebService. The constructor
 * lays out every control first, then InitializeForm wires the send button and fills the line
 * picker, so that order must hold. The anonymous switch clears and disables the identity fields
 * and hides the reply option. Sending checks the required fields, shows a loading overlay while
 * the post runs, and closes the page only when the post succeeds.
 */
using System;
using System.Linq;
using RalteVan.Models;
using RalteVan.Resources;
using RalteVan.Services;
using RalteVan.Views.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactPage : ContentPage
    {
        /// <summary>
        /// Controls created in InitializeComponent and later read by the toggle, load and send
        /// handlers.
        /// </summary>
        Entry EntryName;
        Entry EntryEmail;
        Entry EntryTelephone;
        StackLayout LayoutResponse;
        Switch SwitchResponse;
        Picker PickerType;
        Picker PickerSubject;
        Entry EntryBus;
        Picker PickerLine;
        DatePicker DatePicker;
        CustomTimePicker TimePicker;
        Editor EditorMessage;
        Button ButtonSend;
        ContentView LoadingSend;

        public ContactPage()
        {
            this.InitializeComponent();
            // Must come after InitializeComponent, because InitializeForm uses ButtonSend and
            // PickerLine.
            InitializeForm();
        }

        /// <summary>
        /// The cast assumes the application resource stored under the key is a Color.
        /// </summary>
        static Color ResourceColor(string key)
        {
            return (Color)Application.Current.Resources[key];
        }

        static Label CreateLabel(string text, string colorKey, double fontSize)
        {
            return new Label
            {
                Text = text,
                TextColor = ResourceColor(colorKey),
                FontSize = fontSize
            };
        }

        static Entry CreateEntry(string placeholder, string backgroundKey, Keyboard keyboard)
        {
            return new Entry
            {
                BackgroundColor = ResourceColor(backgroundKey),
                TextColor = ResourceColor("MenuText"),
                Placeholder = placeholder,
                PlaceholderColor = ResourceColor("MenuPlaceholder"),
                Keyboard = keyboard
            };
        }

        /// <summary>
        /// The body is an AbsoluteLayout in which LoadingSend is added after the scroll view and
        /// covers the same full bounds, so when visible it sits over the form.
        /// </summary>
        void InitializeComponent()
        {
            double large = Device.GetNamedSize(NamedSize.Large, typeof(Label));
            double medium = Device.GetNamedSize(NamedSize.Medium, typeof(Label));
            double micro = Device.GetNamedSize(NamedSize.Micro, typeof(Label));

            Padding = Device.OnPlatform(new Thickness(0, 20, 0, 0), default(Thickness), default(Thickness));

            // Header
            var header = new Grid { Padding = new Thickness(0) };
            header.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(48) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(48) });

            var imageBack = new Image
            {
                Source = "ic_back_white.png",
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center
            };
            var backTap = new TapGestureRecognizer();
            backTap.Tapped += GoBack;
            imageBack.GestureRecognizers.Add(backTap);
            Grid.SetColumn(imageBack, 0);
            header.Children.Add(imageBack);

            var imageLogo = new Image
            {
                Source = "logo.png",
                HorizontalOptions = LayoutOptions.Center,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 0, 0, 0)
            };
            Grid.SetColumn(imageLogo, 1);
            header.Children.Add(imageLogo);

            var imageHome = new Image
            {
                Source = "ic_home_white.png",
                Aspect = Aspect.AspectFit,
                VerticalOptions = LayoutOptions.Center
            };
            var homeTap = new TapGestureRecognizer();
            homeTap.Tapped += GoBack;
            imageHome.GestureRecognizers.Add(homeTap);
            Grid.SetColumn(imageHome, 2);
            header.Children.Add(imageHome);

            // Form
            var layoutForm = new StackLayout
            {
                Padding = new Thickness(8),
                BackgroundColor = ResourceColor("MenuBackgroundLight")
            };

            var labelTitle = CreateLabel("Fale Conosco", "MenuText", 28);
            labelTitle.VerticalOptions = LayoutOptions.Center;
            Grid.SetColumn(labelTitle, 1);
            layoutForm.Children.Add(labelTitle);

            // Personal data
            var layoutData = new StackLayout
            {
                Padding = new Thickness(8),
                BackgroundColor = ResourceColor("MenuBackgroundDark")
            };
            layoutData.Children.Add(CreateLabel("Seus Dados", "MenuText", large));

            var layoutAnonymous = new StackLayout { Orientation = StackOrientation.Horizontal };
            layoutAnonymous.Children.Add(CreateLabel("Não desejo me identificar", "MenuText", medium));
            var switchAnonymous = new Switch
            {
                IsToggled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            switchAnonymous.Toggled += Anonymous_Toggled;
            layoutAnonymous.Children.Add(switchAnonymous);
            layoutData.Children.Add(layoutAnonymous);

            EntryName = CreateEntry("Seu nome", "MenuBackgroundDark", Keyboard.Text);
            layoutData.Children.Add(EntryName);

            EntryEmail = CreateEntry("Seu e-mail", "MenuBackgroundDark", Keyboard.Email);
            layoutData.Children.Add(EntryEmail);

            EntryTelephone = CreateEntry("Telefone", "MenuBackgroundDark", Keyboard.Numeric);
            layoutData.Children.Add(EntryTelephone);

            LayoutResponse = new StackLayout { Orientation = StackOrientation.Horizontal };
            LayoutResponse.Children.Add(CreateLabel("Desejo retorno da empresa", "MenuText", medium));
            SwitchResponse = new Switch
            {
                IsToggled = false,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            LayoutResponse.Children.Add(SwitchResponse);
            layoutData.Children.Add(LayoutResponse);

            layoutForm.Children.Add(layoutData);

            // Message
            var layoutMessage = new StackLayout
            {
                Padding = new Thickness(8),
                BackgroundColor = ResourceColor("MenuBackgroundDark")
            };

            layoutMessage.Children.Add(CreateLabel("O que deseja fazer?", "MenuText", large));
            PickerType = new Picker { BackgroundColor = ResourceColor("MenuBackgroundLight") };
            PickerType.Items.Add("Elogio");
            PickerType.Items.Add("Reclamação");
            PickerType.Items.Add("Sugestão");
            layoutMessage.Children.Add(PickerType);

            layoutMessage.Children.Add(CreateLabel("Assunto:", "MenuText", large));
            PickerSubject = new Picker { BackgroundColor = ResourceColor("MenuBackgroundLight") };
            PickerSubject.Items.Add("Ar-Condicionado");
            PickerSubject.Items.Add("Atendimento");
            PickerSubject.Items.Add("Higiene");
            PickerSubject.Items.Add("Horário");
            PickerSubject.Items.Add("Manutenção");
            PickerSubject.Items.Add("Outros");
            layoutMessage.Children.Add(PickerSubject);

            layoutMessage.Children.Add(CreateLabel("Número Ônibus ", "MenuText", large));
            EntryBus = CreateEntry("(Opcional)", "MenuBackgroundLight", Keyboard.Numeric);
            EntryBus.HorizontalOptions = LayoutOptions.FillAndExpand;
            layoutMessage.Children.Add(EntryBus);

            layoutMessage.Children.Add(CreateLabel("Linha", "MenuText", large));
            PickerLine = new Picker { BackgroundColor = ResourceColor("MenuBackgroundLight") };
            layoutMessage.Children.Add(PickerLine);

            layoutMessage.Children.Add(CreateLabel("Data", "MenuText", large));
            DatePicker = new DatePicker
            {
                BackgroundColor = ResourceColor("MenuBackgroundLight"),
                TextColor = ResourceColor("MenuText"),
                Format = "dd/MM/yyyy"
            };
            layoutMessage.Children.Add(DatePicker);

            layoutMessage.Children.Add(CreateLabel("Horário", "MenuText", large));
            TimePicker = new CustomTimePicker
            {
                BackgroundColor = ResourceColor("MenuBackgroundLight"),
                TextColor = ResourceColor("MenuText"),
                Format = "HH:mm:ss"
            };
            layoutMessage.Children.Add(TimePicker);

            layoutMessage.Children.Add(CreateLabel("Digite sua mensagem:", "MenuText", medium));
            EditorMessage = new Editor
            {
                BackgroundColor = ResourceColor("MenuBackgroundLight"),
                TextColor = ResourceColor("MenuText"),
                HeightRequest = 64,
                Keyboard = Keyboard.Text
            };
            layoutMessage.Children.Add(EditorMessage);

            layoutForm.Children.Add(layoutMessage);

            // Send
            var layoutSend = new StackLayout
            {
                Padding = new Thickness(8),
                BackgroundColor = ResourceColor("MenuBackgroundDark")
            };
            ButtonSend = new Button
            {
                Text = "Enviar",
                FontAttributes = FontAttributes.Bold,
                BackgroundColor = ResourceColor("ButtonBackground"),
                TextColor = ResourceColor("ButtonText")
            };
            layoutSend.Children.Add(ButtonSend);
            layoutForm.Children.Add(layoutSend);

            var scroll = new ScrollView { Content = layoutForm };
            AbsoluteLayout.SetLayoutBounds(scroll, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(scroll, AbsoluteLayoutFlags.All);

            // Loading overlay
            LoadingSend = new ContentView
            {
                IsVisible = false,
                Content = new ActivityIndicator
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center,
                    IsVisible = true,
                    IsRunning = true
                }
            };
            AbsoluteLayout.SetLayoutBounds(LoadingSend, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LoadingSend, AbsoluteLayoutFlags.All);

            var body = new AbsoluteLayout { VerticalOptions = LayoutOptions.FillAndExpand };
            body.Children.Add(scroll);
            body.Children.Add(LoadingSend);

            // Footer
            var footer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 8, 0, 4)
            };
            footer.Children.Add(new Image
            {
                Source = "dradelor.png",
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 0, 0, 0),
                HeightRequest = 24,
                WidthRequest = 24
            });
            var labelBrand = CreateLabel("DradeLor 2017", "NavbarText", medium);
            labelBrand.FontAttributes = FontAttributes.Bold;
            footer.Children.Add(labelBrand);

            var labelVersion = CreateLabel("Versão 2.1.0", "NavbarText", micro);
            labelVersion.HorizontalOptions = LayoutOptions.Center;
            labelVersion.Margin = new Thickness(4);

            var root = new StackLayout
            {
                BackgroundColor = ResourceColor("NavbarBackground"),
                Padding = new Thickness(0, 4)
            };
            root.Children.Add(header);
            root.Children.Add(body);
            root.Children.Add(footer);
            root.Children.Add(labelVersion);

            Content = root;
        }

        /// <summary>
        /// Both the back icon and the home icon use this handler, and it pops only one page.
        /// </summary>
        async void GoBack(object sender, EventArgs e)
        {
            await Navigation.PopAsync();
        }

        void Anonymous_Toggled(object sender, ToggledEventArgs e)
        {
            // Turning anonymity on also forces the reply switch off, so a reply cannot be
            // requested without contact details.
            if (e.Value == true)
            {
                EntryName.IsEnabled = false;
                EntryName.Text = "";
                EntryEmail.IsEnabled = false;
                EntryEmail.Text = "";
                EntryTelephone.IsEnabled = false;
                EntryTelephone.Text = "";
                LayoutResponse.IsVisible = false;
                SwitchResponse.IsToggled = false;
            }
            // Every toggle clears the three entries. When anonymity is turned off, the reply row
            // is shown again but its switch stays off.
            if (e.Value == false)
            {
                EntryName.IsEnabled = true;
                EntryName.Text = "";
                EntryEmail.IsEnabled = true;
                EntryEmail.Text = "";
                EntryTelephone.IsEnabled = true;
                EntryTelephone.Text = "";
                LayoutResponse.IsVisible = true;
            }
        }

        /// <summary>
        /// Wires the send button and fills the line picker with the app's lines, downloading them
        /// when Linhas has not done so yet.
        /// </summary>
        async void InitializeForm()
        {
            ButtonSend.Clicked += ButtonSend_Clicked;
            var app = (App)Application.Current;
            try
            {
                await app.UpdateLines(false);
            }
            catch (Exception)
            {
                // The line is optional: without the download the picker stays empty.
            }
            // The picker lists the LinhaDescricao of each line in app.Lines, in the same order.
            PickerLine.ItemsSource = app.Lines.Select(line => line.LinhaDescricao).ToList();
        }

        async void ButtonSend_Clicked(object sender, EventArgs e)
        {
            // Only the type, the subject and a non-blank message are required. Identity, bus
            // number and line may be left empty.
            if (PickerType.SelectedIndex < 0 || PickerSubject.SelectedIndex < 0 || string.IsNullOrWhiteSpace(EditorMessage.Text))
            {
                await DisplayAlert("Fale Conosco", "Escolha o tipo e o assunto e digite sua mensagem.", "OK");
                return;
            }
            // The overlay and the disabled button block a second send while the post is pending.
            LoadingSend.IsVisible = true;
            ButtonSend.IsEnabled = false;
            try
            {
                // The TimeSpan format gives 24-hour text, so 14:05:09 is sent as "14:05:09".
                await WebService.SendMessage(new
                {
                    // Name, e-mail and telephone are disabled exactly while the anonymous switch is on.
                    FlAnonimo = !EntryName.IsEnabled,
                    Nome = EntryName.Text,
                    Email = EntryEmail.Text,
                    Telefone = EntryTelephone.Text,
                    FlRetorno = SwitchResponse.IsToggled,
                    Tipo = PickerType.SelectedItem,
                    Assunto = PickerSubject.SelectedItem,
                    NumeroVeiculo = EntryBus.Text,
                    LinhaDescricao = PickerLine.SelectedItem,
                    Data = DatePicker.Date.ToString("dd/MM/yyyy"),
                    Horario = TimePicker.Time.ToString(@"hh\:mm\:ss"),
                    Mensagem = EditorMessage.Text
                });
            }
            catch (Exception)
            {
                // The finally block still runs after this return, and the user stays on the form
                // with their input kept.
                await DisplayAlert("Fale Conosco", "Não foi possível enviar a mensagem. Tente novamente.", "OK");
                return;
            }
            finally
            {
                LoadingSend.IsVisible = false;
                ButtonSend.IsEnabled = true;
            }
            // This is reached only when SendMessage completes without throwing.
            await DisplayAlert("Fale Conosco", "Mensagem enviada. Obrigado!", "OK");
            await Navigation.PopAsync();
        }
    }
}
