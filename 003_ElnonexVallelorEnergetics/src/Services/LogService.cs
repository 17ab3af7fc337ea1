using System;
using System.Diagnostics;

namespace Elnonex.Vallelor.Energetics.Services
{
    /// <summary>
    /// Writes errors and page events to the debug output.
    /// </summary>
    public class LogService
    {
        public void LogError(Exception exception)
        {
            Debug.WriteLine("Error: " + exception);
        }

        public void LogEvent(string name, string action, string message)
        {
            Debug.WriteLine(string.Format("{0}: {1} {2}", name, action, message).TrimEnd());
        }
    }
}
