/*
 * Checks the lines list: it is downloaded once and reused when the page reopens, the search bar
 * filters without regard to case and an empty search shows every line again, and a failed download
 * raises an alert and leaves the list empty.
 */
using Xunit;

namespace RalteVan.Tests
{
    public class LinesTests : AppTest
    {
        [Fact]
        public void DownloadsTheLinesOnceAndReusesThem()
        {
            Touch("Button: Linhas");
            WaitFor("Row: 003 - Aleixo / Adrianópolis");
            ChangeData("Aleixo", "Compensa");

            Touch("Icon: ic_back_white.png");
            Touch("Button: Linhas");

            Assert.Contains("Row: 003 - Aleixo / Adrianópolis", WaitFor("Row: 003"));
        }

        [Fact]
        public void FilterNarrowsTheLinesIgnoringCaseAndClearingShowsAll()
        {
            Touch("Button: Linhas");
            WaitFor("Row: 001");

            // Upper-case "PONTA" must still match "Ponta Negra".
            Touch("SearchBar", "PONTA");
            var shown = screen.Show();
            Assert.Contains("Row: 002 - Ponta Negra / Centro", shown);
            Assert.DoesNotContain("Row: 001", shown);

            Touch("SearchBar", "");
            Assert.Contains("Row: 001", screen.Show());
        }

        [Fact]
        public void FailedDownloadSaysSoAndLeavesTheListEmpty()
        {
            File.Delete(DataFile);

            Touch("Button: Linhas");

            WaitForAlert("Não foi possível obter as informações");
            Assert.DoesNotContain("Row:", WaitFor("== LinesPage =="));
            Touch("Icon: ic_back_white.png");
            WaitFor("== MenuPage ==");
        }
    }
}
