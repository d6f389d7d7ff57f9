// Stand-in phone's console: hands the app (its launcher activity is the one marked MainLauncher) to the
// stand-in phone, then reads phone commands from standard input and prints each screen.
using System;

var phone = new Android.Device(args.Length > 0 ? args[0] : ".phone");
Console.Write(phone.Start(typeof(BubbleTea.Resource).Assembly));
for (string line; phone.Running && (line = Console.ReadLine()) != null;)
{
    if (Console.IsInputRedirected) Console.WriteLine("> " + line);
    Console.Write(phone.Command(line));
}
