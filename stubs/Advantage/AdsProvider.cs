// Stand-in for the Advantage .NET Data Provider (local server, free tables), which can't be had
// here. Only the members the program calls. A table is the file <name>.adt in the folder named by
// "data source=<folder>": an SQLite database holding one table. Its indexes are listed in
// <name>.adi, one line "INDEXNAME=COLUMN" each. The SQL is handed to SQLite through Mono.Data.Sqlite
// with the named tables attached. Readers are read at once and keep no table open.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Advantage.Data.Provider
{
    public class AdsConnection
    {
        internal string Folder;

        public AdsConnection()
        {
        }

        public AdsConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; set; }

        public void Open()
        {
            Folder = null;
            foreach (string cPart in (ConnectionString ?? "").Split(';'))
            {
                int n = cPart.IndexOf('=');
                if (n > 0 && cPart.Substring(0, n).Trim().Equals("data source", StringComparison.OrdinalIgnoreCase))
                {
                    Folder = AdsFiles.Resolve(cPart.Substring(n + 1).Trim());
                }
            }
            if (Folder == null || !Directory.Exists(Folder))
            {
                throw new DirectoryNotFoundException("Datenpfad nicht gefunden: " + ConnectionString);
            }
        }

        /// <summary>
        /// Does nothing, unlike the provider's Close, which closes the connection; here no file
        /// stays open, as each statement opens and closes its own SQLite session.
        /// </summary>
        public void Close()
        {
        }

        public void CloseCachedTables()
        {
        }

        /// <summary>
        /// Empty; the provider's FlushConnectionPool releases pooled connections, but this stub
        /// keeps none.
        /// </summary>
        public static void FlushConnectionPool()
        {
        }

        public AdsCommand CreateCommand()
        {
            return new AdsCommand(this);
        }
    }

    public class AdsParameter
    {
        public string ParameterName;
        public object Value;

        public AdsParameter(string parameterName, object value)
        {
            ParameterName = parameterName;
            Value = value;
        }
    }

    public class AdsCommand
    {
        private static readonly Regex CreateIndex = new Regex(@"^\s*CREATE\s+INDEX\s+(\w+)\s+ON\s+(\[[^\]]+\]|\w+)\s*\(\s*(\w+)\s*\)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex SelectFrom = new Regex(@"^\s*SELECT\s+(.+?)\s+FROM\s+(\[[^\]]+\]|\w+)(.*)$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private readonly AdsConnection connection;

        internal AdsCommand(AdsConnection connection)
        {
            this.connection = connection;
            Parameters = new List<AdsParameter>();
        }

        public string CommandText { get; set; }

        public List<AdsParameter> Parameters { get; private set; }

        public AdsDataReader ExecuteReader()
        {
            AdsDataReader reader = new AdsDataReader();
            if (!IndexCommand())
            {
                using (AdsSession session = new AdsSession(connection.Folder))
                {
                    session.Query(CommandText, Parameters, reader);
                }
            }
            return reader;
        }

        /// <summary>
        /// A SELECT gives a reader that works record by record on its table; any other statement
        /// runs at once and gives an empty reader.
        /// </summary>
        public AdsExtendedReader ExecuteExtendedReader()
        {
            Match m = SelectFrom.Match(CommandText);
            if (!m.Success)
            {
                AdsExtendedReader empty = new AdsExtendedReader(connection.Folder, null, null);
                if (!IndexCommand())
                {
                    using (AdsSession session = new AdsSession(connection.Folder))
                    {
                        session.Query(CommandText, Parameters, empty);
                    }
                }
                return empty;
            }
            AdsExtendedReader reader = new AdsExtendedReader(connection.Folder, m.Groups[2].Value.Trim('[', ']'), m.Groups[1].Value);
            reader.Load(m.Groups[3].Value, Parameters);
            return reader;
        }

        public void Unprepare()
        {
        }

        // "CREATE INDEX name ON table (column)" records the index in the table's .adi file.
        private bool IndexCommand()
        {
            Match m = CreateIndex.Match(CommandText);
            if (!m.Success)
            {
                return false;
            }
            string cTable = AdsFiles.Table(connection.Folder, m.Groups[2].Value.Trim('[', ']'));
            string cIndex = AdsFiles.Resolve(Path.ChangeExtension(cTable, ".adi"));
            List<string> aLines = File.Exists(cIndex) ? new List<string>(File.ReadAllLines(cIndex)) : new List<string>();
            aLines.RemoveAll(l => l.StartsWith(m.Groups[1].Value + "=", StringComparison.OrdinalIgnoreCase));
            aLines.Add(m.Groups[1].Value.ToUpper() + "=" + m.Groups[3].Value.ToUpper());
            File.WriteAllLines(cIndex, aLines.ToArray());
            return true;
        }
    }

    public class AdsDataReader
    {
        internal string[] Columns = new string[0];
        internal List<object[]> Rows = new List<object[]>();
        internal object[] Current;
        internal int nRow = -1;

        public bool HasRows
        {
            get { return Rows.Count > 0; }
        }

        public int FieldCount
        {
            get { return Columns.Length; }
        }

        public object this[string name]
        {
            get
            {
                if (Current == null)
                {
                    throw new InvalidOperationException("Kein aktueller Datensatz");
                }
                return Current[Ordinal(name)];
            }
        }

        public virtual bool Read()
        {
            nRow++;
            Current = nRow < Rows.Count ? Rows[nRow] : null;
            return Current != null;
        }

        public string GetName(int ordinal)
        {
            return Columns[ordinal];
        }

        public long GetBytes(int ordinal, long dataIndex, byte[] buffer, int bufferIndex, int length)
        {
            object oValue = Current[ordinal];
            byte[] aData = oValue is byte[] ? (byte[])oValue : Encoding.Default.GetBytes(Convert.ToString(oValue));
            if (buffer == null)
            {
                return aData.Length;
            }
            int nCount = (int)Math.Max(0, Math.Min(length, aData.Length - dataIndex));
            Array.Copy(aData, dataIndex, buffer, bufferIndex, nCount);
            return nCount;
        }

        /// <summary>
        /// Empty, unlike the provider's reader Close, which ends the reader; here all rows were
        /// already copied into Rows when the statement ran.
        /// </summary>
        public virtual void Close()
        {
        }

        internal int Ordinal(string name)
        {
            for (int n = 0; n < Columns.Length; n++)
            {
                if (string.Equals(Columns[n], name, StringComparison.OrdinalIgnoreCase))
                {
                    return n;
                }
            }
            throw new IndexOutOfRangeException(name);
        }
    }

    public class AdsExtendedReader : AdsDataReader
    {
        public enum SeekType
        {
            /// <summary>
            /// Only HardSeek is defined; the provider's SeekType also has SoftSeek, which lands on
            /// the next higher key when there is no exact match.
            /// </summary>
            HardSeek
        }

        // Record locks hold within the program: "<table file>|<rowid>" and the reader holding it.
        private static readonly Dictionary<string, AdsExtendedReader> Locks = new Dictionary<string, AdsExtendedReader>();
        private readonly string folder;
        private readonly string table;
        private readonly string columns;
        private readonly List<long> rowIds = new List<long>();
        private List<long> lastIds = new List<long>();
        private long nCurrentId = -1;
        private string cIndex;
        private string cIndexColumn;

        internal AdsExtendedReader(string folder, string table, string columns)
        {
            this.folder = folder;
            this.table = table;
            this.columns = columns;
        }

        public string ActiveIndex
        {
            get { return cIndex; }
            set
            {
                string cFile = AdsFiles.Resolve(Path.ChangeExtension(AdsFiles.Table(folder, table), ".adi"));
                cIndexColumn = null;
                if (File.Exists(cFile))
                {
                    foreach (string cLine in File.ReadAllLines(cFile))
                    {
                        if (cLine.StartsWith(value + "=", StringComparison.OrdinalIgnoreCase))
                        {
                            cIndexColumn = cLine.Substring(value.Length + 1).Trim();
                        }
                    }
                }
                if (cIndexColumn == null)
                {
                    throw new InvalidOperationException("Index " + value + " nicht gefunden: " + cFile);
                }
                cIndex = value;
            }
        }

        public override bool Read()
        {
            bool lOk = base.Read();
            nCurrentId = lOk ? rowIds[nRow] : -1;
            return lOk;
        }

        public bool Seek(object[] key, SeekType seekType)
        {
            if (cIndexColumn == null)
            {
                throw new InvalidOperationException("Kein aktiver Index");
            }
            List<object[]> aFound = Select("WHERE \"" + cIndexColumn + "\" = :key LIMIT 1", new AdsParameter("key", key[0]));
            SetCurrent(aFound);
            return Current != null;
        }

        /// <summary>Adds an empty record at once and makes it the current one.</summary>
        public void AppendRecord()
        {
            using (AdsSession session = new AdsSession(folder))
            {
                session.Query("INSERT INTO [" + table + "] DEFAULT VALUES", null, null);
                AdsDataReader added = new AdsDataReader();
                session.Query("SELECT rowid, " + columns + " FROM [" + table + "] WHERE rowid = last_insert_rowid()", null, added);
                SetCurrent(Split(added));
            }
        }

        /// <summary>Writes column <paramref name="ordinal"/> of the select list in the current record.</summary>
        public void SetValue(int ordinal, object value)
        {
            CheckCurrent();
            Execute("UPDATE [" + table + "] SET \"" + Columns[ordinal] + "\" = :value WHERE rowid = :id", new AdsParameter("value", value));
            Current[ordinal] = value;
        }

        public void WriteRecord()
        {
            CheckCurrent();
        }

        public void DeleteRecord()
        {
            CheckCurrent();
            Execute("DELETE FROM [" + table + "] WHERE rowid = :id", null);
            UnlockRecord();
            Current = null;
            nCurrentId = -1;
        }

        /// <summary>
        /// Throws InvalidOperationException when another reader in this program holds the same
        /// record; the provider's record locks also bar other programs and machines.
        /// </summary>
        public void LockRecord()
        {
            CheckCurrent();
            AdsExtendedReader holder;
            if (Locks.TryGetValue(LockKey(), out holder) && holder != this)
            {
                throw new InvalidOperationException("Datensatz ist gesperrt");
            }
            Locks[LockKey()] = this;
        }

        public void UnlockRecord()
        {
            AdsExtendedReader holder;
            if (Current != null && Locks.TryGetValue(LockKey(), out holder) && holder == this)
            {
                Locks.Remove(LockKey());
            }
        }

        public bool IsRecordLocked()
        {
            return Current != null && Locks.ContainsKey(LockKey());
        }

        public override void Close()
        {
            foreach (KeyValuePair<string, AdsExtendedReader> entry in new List<KeyValuePair<string, AdsExtendedReader>>(Locks))
            {
                if (entry.Value == this)
                {
                    Locks.Remove(entry.Key);
                }
            }
        }

        internal void Load(string rest, List<AdsParameter> parameters)
        {
            Rows = Select(rest, parameters.ToArray());
            rowIds.AddRange(lastIds);
        }

        // Runs "SELECT rowid, <columns> FROM <table> <rest>" and keeps the row ids apart.
        private List<object[]> Select(string rest, params AdsParameter[] parameters)
        {
            AdsDataReader found = new AdsDataReader();
            using (AdsSession session = new AdsSession(folder))
            {
                session.Query("SELECT rowid, " + columns + " FROM [" + table + "] " + rest, new List<AdsParameter>(parameters), found);
            }
            return Split(found);
        }

        private List<object[]> Split(AdsDataReader found)
        {
            Columns = new string[found.Columns.Length - 1];
            Array.Copy(found.Columns, 1, Columns, 0, Columns.Length);
            lastIds = new List<long>();
            List<object[]> aRows = new List<object[]>();
            foreach (object[] aRow in found.Rows)
            {
                lastIds.Add(Convert.ToInt64(aRow[0]));
                object[] aValues = new object[Columns.Length];
                Array.Copy(aRow, 1, aValues, 0, aValues.Length);
                aRows.Add(aValues);
            }
            return aRows;
        }

        private void SetCurrent(List<object[]> aFound)
        {
            Current = aFound.Count > 0 ? aFound[0] : null;
            nCurrentId = aFound.Count > 0 ? lastIds[0] : -1;
        }

        private void Execute(string sql, AdsParameter parameter)
        {
            List<AdsParameter> aParameters = new List<AdsParameter>();
            aParameters.Add(new AdsParameter("id", nCurrentId));
            if (parameter != null)
            {
                aParameters.Add(parameter);
            }
            using (AdsSession session = new AdsSession(folder))
            {
                session.Query(sql, aParameters, null);
            }
        }

        private void CheckCurrent()
        {
            if (Current == null)
            {
                throw new InvalidOperationException("Kein aktueller Datensatz");
            }
        }

        private string LockKey()
        {
            return AdsFiles.Table(folder, table) + "|" + nCurrentId;
        }
    }

    /// <summary>
    /// An in-memory SQLite connection to which every table named in a statement (after FROM, INTO,
    /// UPDATE or JOIN) is attached from its .adt file.
    /// </summary>
    internal sealed class AdsSession : IDisposable
    {
        private static readonly Regex TableName = new Regex(@"\b(FROM|INTO|UPDATE|JOIN)\s+(\[[^\]]+\]|\w+)", RegexOptions.IgnoreCase);
        private readonly SqliteConnection db = new SqliteConnection("Data Source=:memory:");
        private readonly List<string> attached = new List<string>();
        private readonly string folder;

        internal AdsSession(string folder)
        {
            this.folder = folder;
            db.Open();
        }

        /// <summary>Runs one statement; its result, if any, is read into <paramref name="target"/>.</summary>
        internal void Query(string sql, List<AdsParameter> parameters, AdsDataReader target)
        {
            string cSql = TableName.Replace(sql, m => m.Groups[1].Value + " " + Attach(m.Groups[2].Value.Trim('[', ']')));
            using (SqliteCommand command = new SqliteCommand(cSql, db))
            {
                foreach (AdsParameter parameter in parameters ?? new List<AdsParameter>())
                {
                    command.Parameters.Add(new SqliteParameter(":" + parameter.ParameterName.TrimStart(':'), parameter.Value));
                }
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    if (target == null)
                    {
                        return;
                    }
                    target.Columns = new string[reader.FieldCount];
                    for (int n = 0; n < reader.FieldCount; n++)
                    {
                        target.Columns[n] = reader.GetName(n);
                    }
                    while (reader.Read())
                    {
                        object[] aRow = new object[reader.FieldCount];
                        reader.GetValues(aRow);
                        target.Rows.Add(aRow);
                    }
                }
            }
        }

        // A table answers to its file name; the table inside the file may be named otherwise.
        private string Attach(string table)
        {
            string cFile = AdsFiles.Table(folder, table);
            if (!File.Exists(cFile))
            {
                throw new FileNotFoundException("Tabelle nicht gefunden: " + table, cFile);
            }
            int n = attached.IndexOf(cFile);
            if (n < 0)
            {
                n = attached.Count;
                attached.Add(cFile);
                using (SqliteCommand command = new SqliteCommand("ATTACH DATABASE :file AS t" + n, db))
                {
                    command.Parameters.Add(new SqliteParameter(":file", cFile));
                    command.ExecuteNonQuery();
                }
            }
            using (SqliteCommand command = new SqliteCommand("SELECT name FROM t" + n + ".sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'", db))
            {
                return "t" + n + ".\"" + command.ExecuteScalar() + "\"";
            }
        }

        public void Dispose()
        {
            db.Close();
            db.Dispose();
        }
    }

    internal static class AdsFiles
    {
        internal static string Table(string folder, string table)
        {
            return Resolve(folder + "/" + table + ".adt");
        }

        /// <summary>
        /// Folder and file names match without regard to case, as on Windows; backslashes are folder
        /// separators.
        /// </summary>
        internal static string Resolve(string path)
        {
            string cPath = path.Replace('\\', '/');
            string cCurrent = cPath.StartsWith("/") ? "/" : Directory.GetCurrentDirectory();
            foreach (string cPart in cPath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string cNext = Path.Combine(cCurrent, cPart);
                if (!File.Exists(cNext) && !Directory.Exists(cNext) && Directory.Exists(cCurrent))
                {
                    foreach (string cEntry in Directory.GetFileSystemEntries(cCurrent))
                    {
                        if (string.Equals(Path.GetFileName(cEntry), cPart, StringComparison.OrdinalIgnoreCase))
                        {
                            cNext = cEntry;
                        }
                    }
                }
                cCurrent = cNext;
            }
            return cCurrent;
        }
    }
}
