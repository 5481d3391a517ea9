/*
 * Talks to the web service over one shared HttpClient. It downloads all lines, with their routes,
 * stops and vehicles, as one JSON list, and it posts contact messages as JSON.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalteVan.Models;

namespace RalteVan.Services
{
    /// <summary>
    /// Client of the company's web service.
    /// </summary>
    public static class WebService
    {
        public const string LinesUrl = "http://api.example/Mobile/YOUR_CLIENT_KEY/PontoParadaMobile/RetornarInformacoesJson";

        public const string ContactUrl = "http://api.example/Mobile/YOUR_CLIENT_KEY/FaleConoscoMobile/EnviarMensagemJson";

        static readonly HttpClient client = new HttpClient();

        public static async Task<List<Line>> GetLines(string url)
        {
            var json = await client.GetStringAsync(url);
            return JsonConvert.DeserializeObject<List<Line>>(json);
        }

        public static async Task SendMessage(object message)
        {
            var content = new StringContent(JsonConvert.SerializeObject(message), Encoding.UTF8, "application/json");
            var response = await client.PostAsync(ContactUrl, content);
            // A non-success status throws HttpRequestException, so callers see a failed send as an
            // exception.
            response.EnsureSuccessStatusCode();
        }
    }
}
