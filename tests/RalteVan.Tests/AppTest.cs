using System.Diagnostics;
using System.Net;
using Microsoft.AspNetCore.Builder;
using RalteVan.Phone;
using Xamarin.Forms;
using Xunit;

// Xamarin.Forms keeps one current application: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RalteVan.Tests
{
    /// <summary>
    /// Each test starts the app on the phone stand-in, as its Program does, against the web
    /// service replacement that the tests run on loopback with a fresh copy of the sample data.
    /// </summary>
    public abstract class AppTest
    {
        protected static readonly string DataFile = Path.GetTempFileName();
        protected static readonly string MessagesFile = Path.GetTempFileName();
        static readonly WebApplication server = StartServer();

        protected readonly StringWriter alerts = new StringWriter();
        protected readonly Screen screen;

        protected AppTest()
        {
            File.Copy("lines.json", DataFile, true);
            File.WriteAllText(MessagesFile, "");
            screen = new Screen(new App(), alerts);
        }

        static WebApplication StartServer()
        {
            PhonePlatform.Init();
            Device.PlatformServices = new QuickTimerPlatform();
            var app = Program.Create(new[]
            {
                "--urls", "http://127.0.0.1:0", "--data", DataFile, "--messages", MessagesFile,
                "--Logging:LogLevel:Default", "Warning",
            });
            app.StartAsync().Wait();
            HttpClient.DefaultProxy = new WebProxy(app.Urls.First());
            return app;
        }

        protected static void Eventually(Func<bool> condition, Func<string> failure)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), failure());
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Waits until the page in view shows the text, and returns the page.
        /// </summary>
        protected string WaitFor(string text)
        {
            string shown = null;
            Eventually(() => (shown = screen.Show()).Contains(text), () => $"'{text}' is not in:\n{shown}");
            return shown;
        }

        protected void WaitForAlert(string text)
        {
            Eventually(() => alerts.ToString().Contains(text), () => $"no alert '{text}' in:\n{alerts}");
        }

        /// <summary>
        /// Touches the first element whose line shows the text, typing the input if one is given.
        /// </summary>
        protected void Touch(string text, string input = "")
        {
            var line = WaitFor(text).Split('\n').First(l => l.Contains(text));
            screen.Touch(line.Substring(1, line.IndexOf(']') - 1) + " " + input);
        }

        protected static void ChangeData(string oldValue, string newValue)
        {
            File.WriteAllText(DataFile, File.ReadAllText(DataFile).Replace(oldValue, newValue));
        }

        /// <summary>
        /// The phone's platform with the map's 30 s tick shortened, so that a test sees it soon.
        /// </summary>
        class QuickTimerPlatform : PhonePlatform
        {
            public override void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                base.StartTimer(TimeSpan.FromMilliseconds(100), callback);
            }
        }
    }
}
