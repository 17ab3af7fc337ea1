// The stand-in phone's start: dotnet run --project stubs/Device [-- --data DIR]
using System;
using System.IO;

namespace Stubs.Device
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var dataIndex = Array.IndexOf(args, "--data");
            var data = dataIndex >= 0 && dataIndex + 1 < args.Length ? args[dataIndex + 1] : Path.Combine(AppContext.BaseDirectory, "device-data");
            var activity = Phone.FindMainLauncher(System.Reflection.Assembly.Load("Elnonex.Vallelor.Energetics.Droid"));
            return Run(new Phone(Path.GetFullPath(data), activity));
        }

        /// <summary>
        /// Prints each screen as it changes and does what each typed line says.
        /// </summary>
        public static int Run(Phone phone)
        {
            phone.ScreenChanged += (s, screen) => Console.WriteLine(screen);
            phone.Start();
            while (!phone.Closed)
            {
                var line = Console.ReadLine();
                phone.Type(line);
                if (line == null || line.Trim() == "quit") break;
            }
            phone.Dispose();
            return phone.Crash == null ? 0 : 1;
        }
    }
}
