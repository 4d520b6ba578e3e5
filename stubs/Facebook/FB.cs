// Stands in for the Facebook SDK: nothing to set up, it logs the app events it is given.
using System;
using System.Collections.Generic;
using System.Linq;

public static class FB
{
    public static bool IsInitialized = true;

    public static class AppEvents
    {
        public static void LogEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string values = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
            Console.WriteLine("[FB] LogEvent " + logEvent + " value=" + valueToSum + " {" + values + "}");
        }
    }
}
