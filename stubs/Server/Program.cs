// Replacement for the company's web service, on a loopback port:
//   dotnet run --project stubs/Server -- --urls http://127.0.0.1:5080 --data stubs/Server/lines.json --messages messages.jsonl
// It serves the lines from the JSON data file, read again on every request, and appends each
// contact message it receives to the messages file as one JSON line.
using System.Text.Json;

Program.Create(args).Run();

public partial class Program
{
    public static WebApplication Create(string[] args)
    {
        var app = WebApplication.CreateBuilder(args).Build();
        string data = app.Configuration["data"];
        string messages = app.Configuration["messages"];
        app.MapGet("/Mobile/{key}/PontoParadaMobile/RetornarInformacoesJson",
            () => Results.Text(File.ReadAllText(data), "application/json"));
        app.MapPost("/Mobile/{key}/FaleConoscoMobile/EnviarMensagemJson", (JsonElement message) =>
        {
            File.AppendAllText(messages, JsonSerializer.Serialize(message) + "\n");
            return Results.Ok();
        });
        return app;
    }
}
