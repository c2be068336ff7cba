// Stands in for the community DebugConsole script: it keeps the registered watch variables by
// name and shows nothing.
using System.Collections.Generic;

public static class DebugConsole
{
    public static readonly Dictionary<string, object> WatchVars = new Dictionary<string, object>();

    public static void RegisterWatchVar(string name, object watchVar)
    {
        WatchVars[name] = watchVar;
    }
}
