// Stands in for the Jet 4.0 OLE DB provider (System.Data.OleDb), which Mono does not implement.
// The file named by the connection string's Data Source holds its tables as UTF-8 text:
//   [Table]                     starts a table
//   Column:Type|Column:Type     its next line names the columns; Type is Integer (Int32) or Text
//   value|value                 each further line is one row, values in column order
// Blank lines and lines starting with # are skipped. SQL: SELECT * FROM [Table] ORDER BY Column ASC.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.Odbc
{
    /// <summary>
    /// Keeps the namespace the add-in imports; nothing of it is used.
    /// </summary>
    internal static class OdbcNamespace
    {
    }
}

namespace System.Data.OleDb
{
    #region OleDbConnection
    /// <summary>
    /// A connection to a text table file; Open reads all its tables.
    /// </summary>
    public class OleDbConnection
    {
        private readonly string m_sConnectionString;
        internal Dictionary<string, OleDbDataReader> m_pTables;

        public OleDbConnection(string sConnectionString)
        {
            m_sConnectionString = sConnectionString;
        }

        /// <summary>
        /// Reads the tables of the Data Source file; a missing file throws OleDbException.
        /// </summary>
        public void Open()
        {
            string sPath = m_sConnectionString.Split(';').Select(s => s.Split(new char[] { '=' }, 2))
                .Where(a => a.Length == 2 && a[0].Trim().Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                .Select(a => a[1].Trim().Replace('\\', Path.DirectorySeparatorChar)).FirstOrDefault() ?? "";
            if (!File.Exists(sPath))
            {
                throw new OleDbException("Could not find file '" + sPath + "'.");
            }
            m_pTables = new Dictionary<string, OleDbDataReader>(StringComparer.OrdinalIgnoreCase);
            OleDbDataReader pTable = null;
            foreach (string sLine in File.ReadAllLines(sPath).Where(s => s.Trim().Length > 0 && !s.StartsWith("#")))
            {
                if (sLine.StartsWith("["))
                {
                    m_pTables[sLine.Trim().Trim('[', ']')] = pTable = new OleDbDataReader();
                }
                else if (pTable.m_aColumns == null)
                {
                    pTable.m_aColumns = sLine.Split('|').Select(s => s.Split(':')).ToArray();
                }
                else
                {
                    pTable.m_aRows.Add(sLine.Split('|').Select((s, i) => pTable.m_aColumns[i][1] == "Integer" ? (object)int.Parse(s) : s).ToArray());
                }
            }
        }

        public void Close()
        {
            m_pTables = null;
        }
    }
    #endregion

    #region OleDbCommand
    /// <summary>
    /// A SELECT over one table of the connection.
    /// </summary>
    public class OleDbCommand
    {
        private readonly string m_sCommandText;
        private readonly OleDbConnection m_pConnection;

        public OleDbCommand(string sCommandText, OleDbConnection pConnection)
        {
            m_sCommandText = sCommandText;
            m_pConnection = pConnection;
        }

        /// <summary>
        /// Runs "SELECT * FROM [Table] ORDER BY Column ASC"; an unknown table or column throws OleDbException.
        /// </summary>
        public OleDbDataReader ExecuteReader()
        {
            Match pMatch = Regex.Match(m_sCommandText, @"^\s*SELECT\s+\*\s+FROM\s+(\[(?<t>(?:[^\]]|\]\])+)\]|(?<t>\w+))\s+ORDER\s+BY\s+\[?(?<c>\w+)\]?\s+ASC\s*$", RegexOptions.IgnoreCase);
            OleDbDataReader pTable;
            if (!pMatch.Success || !m_pConnection.m_pTables.TryGetValue(pMatch.Groups["t"].Value.Replace("]]", "]"), out pTable))
            {
                throw new OleDbException("The query cannot be run: " + m_sCommandText);
            }
            int iColumn = pTable.GetOrdinal(pMatch.Groups["c"].Value);
            if (iColumn < 0)
            {
                throw new OleDbException("No value given for one or more required parameters.");
            }
            OleDbDataReader pReader = new OleDbDataReader();
            pReader.m_aColumns = pTable.m_aColumns;
            pReader.m_aRows = pTable.m_aRows.OrderBy(a => a[iColumn], Comparer<object>.Create(Comparer.DefaultInvariant.Compare)).ToList();
            return pReader;
        }
    }
    #endregion

    #region OleDbDataReader
    /// <summary>
    /// The rows of one table (as read by the connection) or of one query, read forward.
    /// </summary>
    public class OleDbDataReader
    {
        internal string[][] m_aColumns;
        internal List<object[]> m_aRows = new List<object[]>();
        private int m_iRow = -1;

        internal int GetOrdinal(string sName)
        {
            return Array.FindIndex(m_aColumns, a => a[0].Equals(sName, StringComparison.OrdinalIgnoreCase));
        }

        public bool Read()
        {
            return ++m_iRow < m_aRows.Count;
        }

        /// <summary>
        /// The current row's value of the named column; an unknown name throws IndexOutOfRangeException.
        /// </summary>
        public object this[string sName]
        {
            get
            {
                int iColumn = GetOrdinal(sName);
                if (iColumn < 0)
                {
                    throw new IndexOutOfRangeException(sName);
                }
                return m_aRows[m_iRow][iColumn];
            }
        }

        public void Close()
        {
        }
    }
    #endregion

    /// <summary>
    /// The error the provider reports for a missing file or a query it cannot run.
    /// </summary>
    public sealed class OleDbException : Exception
    {
        internal OleDbException(string sMessage) : base(sMessage)
        {
        }
    }
}
