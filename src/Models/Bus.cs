/*
 * One vehicle listed at a stop, with properties named as in the web service's JSON, which Json.NET
 * fills by name.
 */
namespace RalteVan.Models
{
    public class Bus
    {
        public int IdDispositivo { get; set; }

        public string IdentificadorVeiculo { get; set; }

        public double LatitudeCarro { get; set; }

        public double LongitudeCarro { get; set; }

        public string Endereco { get; set; }

        /// <summary>Seconds until the bus reaches the stop.</summary>
        public int TempoRestante { get; set; }

        public bool FlAdaptadoCadeirante { get; set; }
    }
}
