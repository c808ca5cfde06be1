// Small replacement for FullSerializer, written from the game's calls: outcome of a step, with warnings.
using System;
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>Success or failure plus messages; results add up with +, a single failure fails the sum.</summary>
    public struct fsResult
    {
        private bool _failed;
        private List<string> _messages;

        public static readonly fsResult Success = new fsResult();

        public static fsResult Warn(string warning) { return new fsResult { _messages = new List<string> { warning } }; }
        public static fsResult Fail(string error) { return new fsResult { _failed = true, _messages = new List<string> { error } }; }

        public static fsResult operator +(fsResult a, fsResult b)
        {
            var messages = a._messages;
            if (b._messages != null && b._messages.Count > 0)
            {
                messages = new List<string>(a._messages ?? new List<string>());
                messages.AddRange(b._messages);
            }
            return new fsResult { _failed = a._failed || b._failed, _messages = messages };
        }

        public bool Failed { get { return _failed; } }
        public bool Succeeded { get { return !_failed; } }
        public bool HasWarnings { get { return _messages != null && _messages.Count > 0; } }
        public IEnumerable<string> RawMessages { get { return _messages ?? new List<string>(); } }
        public string FormattedWarningMessages { get { return string.Join(Environment.NewLine, RawMessages); } }
    }
}
