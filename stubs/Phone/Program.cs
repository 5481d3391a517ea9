// Stand-in for the phone: starts the real app on a text screen. After each input line it prints
// the page in view again; see README.md for the touches.
using RalteVan;
using RalteVan.Phone;

PhonePlatform.Init();
var screen = new Screen(new App(), Console.Out);
Console.Write(screen.Show());
for (string line; (line = Console.ReadLine()) != null;)
{
    screen.Touch(line);
    // Gives a download started by the touch a moment to finish; an empty line prints again.
    Thread.Sleep(500);
    Console.Write(screen.Show());
}
