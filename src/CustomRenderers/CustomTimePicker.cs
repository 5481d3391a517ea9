using Xamarin.Forms;

namespace RalteVan.Views.CustomRenderers
{
    /// <summary>
    /// The plain time picker; no platform project, and so no custom renderer, is built.
    /// </summary>
    public class CustomTimePicker : TimePicker
    {
    }
}
