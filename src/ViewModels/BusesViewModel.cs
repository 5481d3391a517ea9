/*
 * Backs the buses page for one point of interest. It first shows the vehicles from the lines
 * already downloaded. On refresh it downloads every line again and takes the vehicles from the
 * newly found point. ShowNoBusesText depends on Buses, so the Buses setter announces both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using RalteVan.Models;
using Xamarin.Forms;

namespace RalteVan.ViewModels
{
    public class BusesViewModel : BaseViewModel
    {
        readonly int lineId;
        readonly int pointId;
        string lastUpdate;
        List<Bus> buses;

        public BusesViewModel(App app, PointOfInterest point) : base(app)
        {
            // Matched by id: the page may have been opened from lines that a refresh has replaced.
            var line = app.Lines.First(l => PointsOf(l).Any(p => p.IdPontoInteresse == point.IdPontoInteresse));
            // Only the ids are kept, because a refresh replaces App.Lines with new objects and the
            // point must be found again in them.
            lineId = line.IdLinha;
            pointId = point.IdPontoInteresse;
            Line = line.LinhaDescricao;
            PointOfInterest = point.PontoInteresseDescricao;
            Buses = point.LsVeiculo;
            UpdateCommand = new Command(async () => await UpdateBuses());
        }

        public string Line { get; }

        public string PointOfInterest { get; }

        public string LastUpdate
        {
            get { return lastUpdate; }
            set { SetProperty(ref lastUpdate, value); }
        }

        public List<Bus> Buses
        {
            get { return buses; }
            set
            {
                SetProperty(ref buses, value);
                OnPropertyChanged(nameof(ShowNoBusesText));
            }
        }

        public bool ShowNoBusesText => buses.Count == 0;

        public ICommand UpdateCommand { get; }

        public async Task UpdateBuses()
        {
            IsBusy = true;
            try
            {
                await app.UpdateLines(true);
                var point = app.Lines.Where(l => l.IdLinha == lineId).SelectMany(PointsOf)
                    .FirstOrDefault(p => p.IdPontoInteresse == pointId);
                Buses = point?.LsVeiculo ?? new List<Bus>();
                LastUpdate = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            }
            catch (Exception)
            {
                await ShowConnectionError();
            }
            finally
            {
                IsBusy = false;
            }
        }

        static IEnumerable<PointOfInterest> PointsOf(Line line)
        {
            return line.LsRoteiro.SelectMany(route => route.LsPontoInteresse);
        }
    }
}
