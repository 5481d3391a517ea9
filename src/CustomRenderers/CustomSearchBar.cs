using Xamarin.Forms;

namespace RalteVan.Views.CustomRenderers
{
    /// <summary>
    /// The plain search bar; no platform project, and so no custom renderer, is built.
    /// </summary>
    public class CustomSearchBar : SearchBar
    {
    }
}
