/*
 * Shows a map of one bus, pinned at its position, and refreshes it every 30 seconds. The
 * constructor stores the bus's device id and starts the timer. Each tick reloads line data through
 * the app on a background task, then, on the main thread, searches the reloaded lines for that id,
 * replaces the pin and recenters the map. The stopTimer flag, set when the page disappears, ends
 * the timer at its next tick.
 */
using System;
using System.Threading.Tasks;
using RalteVan.Models;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace RalteVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapPage : ContentPage
    {
        App app;
        /// <summary>
        /// The Bus object passed in is never re-read, so this id is how each refresh finds the same
        /// vehicle in the reloaded data.
        /// </summary>
        int busId;
        PointOfInterest pointOfInterest;
        bool stopTimer;

        public MapPage(App app, Bus bus, PointOfInterest pointOfInterest)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
            this.app = app;
            busId = bus.IdDispositivo;
            this.pointOfInterest = pointOfInterest;
            CloseImage.GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async () =>
                {
                    await app.CloseModal();
                }),
                NumberOfTapsRequired = 1,
            });
            // The map is centred on the bus with a 750-metre radius, and every refresh uses the
            // same span.
            map.MoveToRegion(MapSpan.FromCenterAndRadius(
                new Position(bus.LatitudeCarro, bus.LongitudeCarro), new Distance(750)));
            var busPin = new Pin
            {
                Label = bus.IdentificadorVeiculo,
                Position = new Position(bus.LatitudeCarro, bus.LongitudeCarro),
                Address = bus.Endereco,
            };
            map.Pins.Add(busPin);
            TrackBus();
        }

        void TrackBus()
        {
            // Returning false from this callback ends the timer, and returning true schedules the
            // next tick 30 seconds later.
            Device.StartTimer(TimeSpan.FromSeconds(30), () =>
            {
                if (stopTimer)
                {
                    return false;
                }
                // The update runs off the UI thread so the tick returns at once, and the map
                // changes are posted back to the main thread.
                Task.Run(async () =>
                {
                    await app.UpdateLines(true);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        var bus = GetTrackingBus();
                        // If the bus no longer appears in any line, the old pin stays and the map
                        // is not moved.
                        if (bus != null)
                        {
                            var busPin = new Pin
                            {
                                Label = bus.IdentificadorVeiculo,
                                Position = new Position(bus.LatitudeCarro, bus.LongitudeCarro),
                                Address = bus.Endereco,
                            };
                            // Clearing the pins first leaves exactly one pin, at the bus's new
                            // position.
                            map.Pins.Clear();
                            map.Pins.Add(busPin);
                            map.MoveToRegion(MapSpan.FromCenterAndRadius(
                                new Position(bus.LatitudeCarro, bus.LongitudeCarro), new Distance(750)));
                        }
                    });
                });
                return true;
            });
        }

        Bus GetTrackingBus()
        {
            // The search goes through lines, then routes, then points of interest, then their
            // vehicles. A bus listed under several points is returned at its first match.
            foreach (var line in app.Lines)
            {
                foreach (var route in line.LsRoteiro)
                {
                    foreach (var pointOfInterest in route.LsPontoInteresse)
                    {
                        foreach (var bus in pointOfInterest.LsVeiculo)
                        {
                            if (bus.IdDispositivo == busId)
                            {
                                return bus;
                            }
                        }
                    }
                }
            }
            return null;
        }

        protected override void OnDisappearing()
        {
            // The timer reads this flag at its next tick and stops without starting another
            // update. An update that is already running still completes.
            stopTimer = true;
            base.OnDisappearing();
        }
    }
}
