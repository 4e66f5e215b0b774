/*
 * Overridable event-logging calls that, in this base form, only call EmptyMethod and send nothing.
 */
using System.Collections.Generic;

namespace DorbeBex
{
	public class RRAnalytics : DorbeBexBase
	{
		public virtual void LogEvent(string aEventName) { EmptyMethod(); }
		public virtual void LogEventWithParameters(string aEventName, Dictionary<string, string> aDict) { EmptyMethod(); }
	}
}
