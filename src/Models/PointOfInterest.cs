/*
 * A stop on a route, holding the vehicles listed for it in the last download.
 */
using System.Collections.Generic;

namespace RalteVan.Models
{
    public class PointOfInterest
    {
        public int IdPontoInteresse { get; set; }

        public string PontoInteresseDescricao { get; set; }

        public List<Bus> LsVeiculo { get; set; } = new List<Bus>();
    }
}
