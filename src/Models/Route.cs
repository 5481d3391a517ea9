/*
 * One route of a line and the points of interest along it.
 */
using System.Collections.Generic;

namespace RalteVan.Models
{
    public class Route
    {
        public string RoteiroDescricao { get; set; }

        public List<PointOfInterest> LsPontoInteresse { get; set; } = new List<PointOfInterest>();
    }
}
