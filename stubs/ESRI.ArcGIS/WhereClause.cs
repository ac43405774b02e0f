// Stand-in for the host's attribute query language: a small evaluator of the where clauses the add-in emits (=, <>, <, >, <=, >=, AND, OR, IN, parentheses).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>
    /// Compiles a where clause into a test of a row, given a function that reads a field value by name.
    /// </summary>
    internal class WhereClause
    {
        #region Tokens
        private readonly List<string> m_aTokens = new List<string>();
        private int m_iPos;
        private static readonly Dictionary<string, Func<Func<string, object>, bool>> m_aCache = new Dictionary<string, Func<Func<string, object>, bool>>();

        private WhereClause(string s)
        {
            // The pattern has no minus sign, so for a negative literal such as -5, which the
            // host's SQL accepts, the match starts past the minus and the clause is refused as
            // invalid.
            Regex r = new Regex(@"\s*('(?:[^']|'')*'|<>|<=|>=|[=<>(),]|[0-9]*\.?[0-9]+|[A-Za-z_][A-Za-z0-9_.]*)");
            int i = 0;
            s = s.Trim();
            while (i < s.Length)
            {
                Match m = r.Match(s, i);
                if (!m.Success || m.Index != i) throw new COMException("An invalid SQL statement was used: " + s);
                m_aTokens.Add(m.Groups[1].Value);
                i += m.Length;
                while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            }
        }
        private string Peek { get { return m_iPos < m_aTokens.Count ? m_aTokens[m_iPos] : ""; } }
        private bool Accept(string s)
        {
            if (string.Equals(Peek, s, StringComparison.OrdinalIgnoreCase)) { m_iPos++; return true; }
            return false;
        }
        private void Expect(string s) { if (!Accept(s)) throw new COMException("An invalid SQL statement was used: expected " + s); }
        #endregion

        #region Public
        public static Func<Func<string, object>, bool> Compile(string sWhere)
        {
            if (string.IsNullOrWhiteSpace(sWhere)) return f => true;
            lock (m_aCache)
            {
                Func<Func<string, object>, bool> p;
                if (!m_aCache.TryGetValue(sWhere, out p))
                {
                    WhereClause w = new WhereClause(sWhere);
                    p = w.Or();
                    if (w.m_iPos != w.m_aTokens.Count) throw new COMException("An invalid SQL statement was used: " + sWhere);
                    m_aCache[sWhere] = p;
                }
                return p;
            }
        }
        public static string And(string s1, string s2)
        {
            if (string.IsNullOrWhiteSpace(s1)) return s2;
            if (string.IsNullOrWhiteSpace(s2)) return s1;
            return "(" + s1 + ") AND (" + s2 + ")";
        }
        #endregion

        #region Grammar
        private Func<Func<string, object>, bool> Or()
        {
            Func<Func<string, object>, bool> a = And();
            while (Accept("OR")) { var l = a; var r = And(); a = f => l(f) || r(f); }
            return a;
        }
        private Func<Func<string, object>, bool> And()
        {
            Func<Func<string, object>, bool> a = Factor();
            while (Accept("AND")) { var l = a; var r = Factor(); a = f => l(f) && r(f); }
            return a;
        }
        private Func<Func<string, object>, bool> Factor()
        {
            if (Peek == "(")
            {
                m_iPos++;
                var p = Or();
                Expect(")");
                return p;
            }
            return Predicate();
        }
        private Func<Func<string, object>, bool> Predicate()
        {
            Func<Func<string, object>, object> a = Operand();
            string sOp = Peek.ToUpperInvariant();
            if (Accept("IN"))
            {
                Expect("(");
                List<Func<Func<string, object>, object>> aList = new List<Func<Func<string, object>, object>> { Operand() };
                while (Accept(",")) aList.Add(Operand());
                Expect(")");
                return f => { object v = a(f); return !IsNull(v) && aList.Any(p => Compare(v, p(f)) == 0); };
            }
            m_iPos++;
            var c = Operand();
            Func<int, bool> t;
            switch (sOp)
            {
                case "=": t = i => i == 0; break;
                case "<>": t = i => i != 0; break;
                case "<": t = i => i < 0; break;
                case ">": t = i => i > 0; break;
                case "<=": t = i => i <= 0; break;
                case ">=": t = i => i >= 0; break;
                // The host's SQL also takes LIKE and IS NULL. This stub knows only the six
                // comparisons and IN: LIKE ends in this exception, and so does IS NULL, after NULL
                // is read as a field name.
                default: throw new COMException("An invalid SQL statement was used near " + sOp);
            }
            return f => { object v = a(f), w = c(f); return !IsNull(v) && !IsNull(w) && t(Compare(v, w)); };
        }
        private Func<Func<string, object>, object> Operand()
        {
            string s = Peek;
            if (s.Length == 0) throw new COMException("An invalid SQL statement was used");
            m_iPos++;
            if (s[0] == '\'') { string v = s.Substring(1, s.Length - 2).Replace("''", "'"); return f => v; }
            if (char.IsDigit(s[0]) || s[0] == '.') { double d = double.Parse(s, CultureInfo.InvariantCulture); return f => d; }
            return f => f(s);
        }
        #endregion

        #region Values
        private static bool IsNull(object v) { return v == null || v is DBNull; }
        private static string Text(object v) { return Convert.ToString(v, CultureInfo.InvariantCulture); }
        private static bool IsNumber(object v) { return v is double || v is int || v is short || v is float || v is long || v is decimal || v is byte; }
        internal static int Compare(object a, object b)
        {
            if (IsNumber(a) || IsNumber(b))
            {
                double x, y;
                if (double.TryParse(Text(a), NumberStyles.Float, CultureInfo.InvariantCulture, out x) && double.TryParse(Text(b), NumberStyles.Float, CultureInfo.InvariantCulture, out y)) return x.CompareTo(y);
            }
            if (a is DateTime || b is DateTime)
            {
                DateTime x = a is DateTime ? (DateTime)a : DateTime.Parse(Text(a), CultureInfo.InvariantCulture);
                DateTime y = b is DateTime ? (DateTime)b : DateTime.Parse(Text(b), CultureInfo.InvariantCulture);
                return x.CompareTo(y);
            }
            return string.CompareOrdinal(Text(a), Text(b));
        }
        #endregion
    }
}
