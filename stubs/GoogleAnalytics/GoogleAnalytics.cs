// Stands in for the Google Analytics plugin: it logs the screens and events it is given.
using System;

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics instance = new GoogleAnalytics();

    public void LogScreen(string title)
    {
        Console.WriteLine("[GA] LogScreen " + title);
    }

    public void LogEvent(string category, string action, string label, string label2, long value, object extra)
    {
        Console.WriteLine(string.Format("[GA] LogEvent {0} / {1} / {2} / {3} value={4} extra={5}", category, action, label, label2, value, extra));
    }
}
