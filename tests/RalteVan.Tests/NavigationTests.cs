/*
 * Walks the pages once: the home icon jumps from the points-of-interest page straight to the menu,
 * the back icon goes up one page, and the screen's own "back" returns from the lines list to the
 * menu.
 */
using Xunit;

namespace RalteVan.Tests
{
    public class NavigationTests : AppTest
    {
        [Fact]
        public void StartsOnTheMenuAndBackAndHomeReturnAsTheyShould()
        {
            WaitFor("== MenuPage ==");
            Touch("Button: Linhas");
            Touch("Row: 001");
            Touch("Row: Centro - Cidade Nova");
            WaitFor("== PointsOfInterestPage ==");
            Touch("Icon: ic_home_white.png");
            WaitFor("== MenuPage ==");

            Touch("Button: Linhas");
            Touch("Row: 001");
            WaitFor("== RoutesPage ==");
            Touch("Icon: ic_back_white.png");
            WaitFor("== LinesPage ==");
            screen.Touch("back");
            WaitFor("== MenuPage ==");
        }
    }
}
