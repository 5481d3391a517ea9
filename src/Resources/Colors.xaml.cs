/*
 * Code behind the colour resource dictionary; it only loads its XAML.
 */
using Xamarin.Forms;

namespace RalteVan.Resources
{
    public partial class Colors : ResourceDictionary
    {
        public Colors()
        {
            InitializeComponent();
        }
    }
}
