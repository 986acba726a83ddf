// Stand-in for the phone: starts the app as Android would, shows each page as text and reads one
// command a line from standard input (see Screen.Command) until quit or the end of input.
using Ralviren.Host;

var server = args.FirstOrDefault() ?? Environment.GetEnvironmentVariable("RALVIREN_SERVER") ?? "http://127.0.0.1:5080/";
var screen = new Screen(Phone.Start(server, Path.Combine(AppContext.BaseDirectory, "properties.json")));
Console.WriteLine(screen.Show());
string line;
while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
{
    if (line.Trim().Length == 0)
        continue;
    Console.WriteLine($"\n> {line.Trim()}");
    Console.WriteLine(screen.Command(line));
}
