using System.Globalization;
using System.Text.RegularExpressions;
using RalteVan.Views.ValueConverters;
using Xunit;

namespace RalteVan.Tests
{
    public class BusesTests : AppTest
    {
        /// <summary>
        /// The touches must run in this order because each row appears only after the previous page
        /// opens; the line is always 001.
        /// </summary>
        void OpenStop(string route, string stop)
        {
            Touch("Button: Linhas");
            Touch("Row: 001");
            Touch("Row: " + route);
            Touch("Row: " + stop);
        }

        /// <summary>
        /// Waits until the page shows the time of a download, and returns the page.
        /// </summary>
        string WaitForUpdate()
        {
            string shown = null;
            // The assignment inside the condition keeps the last rendered page, so the second
            // lambda can report it if the wait fails. The regex needs a digit after "Atualizado
            // em", so the label alone does not count.
            Eventually(() => Regex.IsMatch(shown = screen.Show(), @"Atualizado em \d"), () => shown);
            return shown;
        }

        [Fact]
        public void LineRouteAndStopOpenTheBusesOfThatStop()
        {
            OpenStop("Cidade Nova - Centro", "Av. Noel Nutels");

            var shown = WaitFor("== BusesPage ==");
            Assert.Contains("Ponto: Av. Noel Nutels", shown);
        }

        [Fact]
        public void ShowsTheBusesComingWithForecastAndWheelchair()
        {
            OpenStop("Centro - Cidade Nova", "Praça da Matriz");

            var shown = WaitForUpdate();
            Assert.Contains("Linha: 001 - Centro / Cidade Nova", shown);
            Assert.Contains("Ponto: Praça da Matriz", shown);
            // A row lists the plate, the forecast, then icons; only VAN-0131 carries the
            // wheelchair icon. Its TempoRestante of 240 seconds shows as "4 min".
            Assert.Contains("Row: VAN-0131 | 4 min | ic_accessible_black.png | ic_cold_black.png", shown);
            Assert.Contains("Row: VAN-0132 | < 1 min | ic_cold_black.png", shown);
            Assert.DoesNotContain("Não foram encontrados carros", shown);
        }

        [Fact]
        public void StopWithNoBusSaysSo()
        {
            OpenStop("Centro - Cidade Nova", "Terminal Cidade Nova");

            var shown = WaitForUpdate();
            Assert.Contains("Não foram encontrados carros se aproximando do ponto selecionado.", shown);
            Assert.DoesNotContain("Row:", shown);
        }

        [Fact]
        public void UpdateShowsTheNewForecastAndKeepsItWhenTheDownloadFails()
        {
            OpenStop("Centro - Cidade Nova", "Praça da Matriz");
            var before = WaitForUpdate().Split('\n').First(l => l.StartsWith("Atualizado em"));
            ChangeData("\"TempoRestante\": 240", "\"TempoRestante\": 600");
            // Waiting a second lets the next download's time differ from the captured one.
            Thread.Sleep(1000);

            Touch("Button: Atualizar");

            // Raising TempoRestante from 240 to 600 seconds turns "4 min" into "10 min".
            Assert.DoesNotContain(before, WaitFor("VAN-0131 | 10 min"));

            // With the data file deleted, the next download fails, and the forecast already shown
            // must stay after the alert.
            File.Delete(DataFile);
            Touch("Button: Atualizar");
            WaitForAlert("Não foi possível obter as informações");
            Assert.Contains("VAN-0131 | 10 min", screen.Show());
        }

        [Fact]
        public void MapFollowsTheBusUntilClosed()
        {
            OpenStop("Centro - Cidade Nova", "Praça da Matriz");
            Touch("Row: VAN-0131");
            var shown = WaitFor("== MapPage ==");
            Assert.Contains("Map: centre -3.13030, -60.02340", shown);
            Assert.Contains("Pin: VAN-0131 at -3.13030, -60.02340 (Av. Eduardo Ribeiro, 520)", shown);

            // Nothing is touched after this change, so the map must pick up the new latitude by
            // itself.
            ChangeData("-3.13030", "-3.14000");

            Assert.Contains("Pin: VAN-0131 at -3.14000, -60.02340", WaitFor("Map: centre -3.14000, -60.02340"));
            Touch("Icon: ic_close_white.png");
            WaitFor("== BusesPage ==");
        }

        [Fact]
        public void ConvertersFormatEachRange()
        {
            var culture = new CultureInfo("pt-BR");
            var time = new TimeFormatConverter();
            var distance = new DistanceFormatConverter();

            // 59 seconds is under a minute, so it shows "< 1 min". 179 gives "2 min", so minutes
            // are truncated, not rounded.
            Assert.Equal("< 1 min", time.Convert(59, typeof(string), null, culture));
            Assert.Equal("2 min", time.Convert(179, typeof(string), null, culture));
            Assert.Equal("999 m", distance.Convert(999.0, typeof(string), null, culture));
            // 999 stays in metres, while 2500 becomes kilometres with the pt-BR decimal comma.
            Assert.Equal("2,5 km", distance.Convert(2500.0, typeof(string), null, culture));
            Assert.Equal(false, new InvertBooleanConverter().Convert(true, typeof(bool), null, culture));
        }
    }
}
