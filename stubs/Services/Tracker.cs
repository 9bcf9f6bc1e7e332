// Stand-in for the analytics SDK: every event is printed instead of being sent.
using System;

namespace Analytics
{
    public static class Tracker
    {
        public static void Send(string kind, params object[] values)
        {
            Console.Error.WriteLine("[analytics] " + kind + " " + string.Join(" | ", values));
        }
    }
}
