// Stand-in for the NuGet package Serilog.Filters.Expressions (not served here): Filter.ByExcluding("expr")
// for the function-call expressions the project writes, e.g. EndsWith(RequestPath, '/').
using System;
using System.Collections.Generic;
using System.Text;
using Serilog.Configuration;
using Serilog.Events;

namespace Serilog.Filters.Expressions
{
    public static class LoggerFilterConfigurationExtensions
    {
        /// <summary>Drops the events for which the expression is true.</summary>
        public static LoggerConfiguration ByExcluding(this LoggerFilterConfiguration configuration, string expression)
        {
            var filter = FilterLanguage.CreateFilter(expression);
            return configuration.ByExcluding(e => true.Equals(filter(e)));
        }
    }

    /// <summary>
    /// Compiles expressions made of calls StartsWith/EndsWith/Contains(text, text) whose arguments are
    /// event property names or 'quoted' strings ('' for a quote). A missing or non-text
    /// property makes the call undefined (null), which is not true.
    /// </summary>
    public static class FilterLanguage
    {
        private static readonly Dictionary<string, Func<string, string, bool>> Functions =
            new Dictionary<string, Func<string, string, bool>>(StringComparer.OrdinalIgnoreCase)
            {
                ["StartsWith"] = (a, b) => a.StartsWith(b, StringComparison.Ordinal),
                ["EndsWith"] = (a, b) => a.EndsWith(b, StringComparison.Ordinal),
                ["Contains"] = (a, b) => a.IndexOf(b, StringComparison.Ordinal) >= 0,
            };

        public static Func<LogEvent, object> CreateFilter(string expression)
        {
            if (expression == null) throw new ArgumentNullException(nameof(expression));
            int pos = 0;
            var result = Parse(expression, ref pos);
            SkipSpaces(expression, ref pos);
            if (pos != expression.Length) throw new ArgumentException($"Unexpected '{expression.Substring(pos)}' in filter expression.", nameof(expression));
            return result;
        }

        private static Func<LogEvent, object> Parse(string s, ref int pos)
        {
            SkipSpaces(s, ref pos);
            if (pos >= s.Length) throw new ArgumentException("Incomplete filter expression.");
            if (s[pos] == '\'')
            {
                var text = new StringBuilder();
                for (pos++; ; pos++)
                {
                    if (pos >= s.Length) throw new ArgumentException("Unterminated string in filter expression.");
                    if (s[pos] == '\'' && (pos + 1 >= s.Length || s[pos + 1] != '\'')) break;
                    if (s[pos] == '\'') pos++;
                    text.Append(s[pos]);
                }
                pos++;
                string literal = text.ToString();
                return e => literal;
            }
            int start = pos;
            while (pos < s.Length && (char.IsLetterOrDigit(s[pos]) || s[pos] == '_' || s[pos] == '@')) pos++;
            if (pos == start) throw new ArgumentException($"Unexpected '{s[pos]}' in filter expression.");
            string name = s.Substring(start, pos - start);
            SkipSpaces(s, ref pos);
            if (pos >= s.Length || s[pos] != '(')
                return e => e.Properties.TryGetValue(name, out var v) && v is ScalarValue sv && sv.Value is string str ? str : null;

            if (!Functions.TryGetValue(name, out var function)) throw new ArgumentException($"Unknown function {name} in filter expression.");
            var args = new List<Func<LogEvent, object>>();
            pos++;
            SkipSpaces(s, ref pos);
            while (pos < s.Length && s[pos] != ')')
            {
                args.Add(Parse(s, ref pos));
                SkipSpaces(s, ref pos);
                if (pos < s.Length && s[pos] == ',') pos++;
                else if (pos >= s.Length || s[pos] != ')') throw new ArgumentException("Expected ',' or ')' in filter expression.");
            }
            if (pos >= s.Length) throw new ArgumentException("Missing ')' in filter expression.");
            pos++;
            if (args.Count != 2) throw new ArgumentException($"{name} takes two arguments.");
            return e => args[0](e) is string a && args[1](e) is string b ? (object)function(a, b) : null;
        }

        private static void SkipSpaces(string s, ref int pos) { while (pos < s.Length && char.IsWhiteSpace(s[pos])) pos++; }
    }
}
