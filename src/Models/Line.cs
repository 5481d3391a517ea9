/*
 * A downloaded line, holding its routes, which in turn hold the points of interest.
 */
using System.Collections.Generic;

namespace RalteVan.Models
{
    public class Line
    {
        public int IdLinha { get; set; }

        public string LinhaDescricao { get; set; }

        public List<Route> LsRoteiro { get; set; } = new List<Route>();
    }
}
