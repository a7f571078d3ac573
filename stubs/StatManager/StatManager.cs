// Plain stand-in for the StatManager analytics plug-in (a global static class): records the events it is told in Events.
using System.Collections.Generic;

public static class StatManager
{
	// "StartSession" for a session start, otherwise the event name as logged.
	public static readonly List<string> Events = new List<string>();

	public static void StartSession() { Events.Add("StartSession"); }

	public static void LogEvent(string name) { Events.Add(name); }
}
