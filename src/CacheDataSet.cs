/*
 * Gives the cache a minimal typed Baum table and several adapters that each run one SQL statement
 * against the cache file through SQLite. Every adapter call goes through ausfuehren, which opens a
 * connection from the setting, binds the passed values as @p0, @p1 and so on, runs the given
 * delegate and disposes command and connection. einfuegen and leseText wrap it for writes and
 * single-text reads, and filterBySignatur fills a BaumDataTable through SqliteDataAdapter. The
 * column name MeSH-ID contains a hyphen, so the SQL quotes it in brackets.
 */
using System;
using System.ComponentModel;
using System.Data;
using Mono.Data.Sqlite;

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH
{
    /// <summary>
    /// Typed data set of the cache database MeSH-Cache.mdb. Only the Baum rows are read through
    /// it; the other tables are written by the table adapters directly.
    /// </summary>
    public class CacheDataSet : DataSet
    {
        public class BaumDataTable : TypedTableBase<BaumRow>
        {
            public BaumDataTable()
            {
                TableName = "Baum";
                // These names must equal the column names the SELECT returns, so that Fill puts
                // the values into these columns, which the BaumRow properties read by name.
                Columns.Add("Signatur", typeof(string));
                Columns.Add("MeSH-ID", typeof(string));
            }

            /// <summary>
            /// Makes Fill and NewRow create BaumRow objects, so that enumerating the typed table
            /// can hand out BaumRow without a failing cast.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new BaumRow(builder);
            }
        }

        public class BaumRow : DataRow
        {
            internal BaumRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Signatur
            {
                // A NULL in the database arrives as DBNull, and this cast then throws
                // InvalidCastException.
                get { return (string)this["Signatur"]; }
            }

            public string _MeSH_ID
            {
                get { return (string)this["MeSH-ID"]; }
            }
        }
    }
}

namespace ZalsaLin.Studium.Informatik.Bachelorarbeit.MeSH.CacheDataSetTableAdapters
{
    /// <summary>
    /// Common part of the table adapters. The Access engine does not exist here, so the cache file
    /// named by the setting MeSH_CacheConnectionString is opened with SQLite; each call opens its
    /// own connection and closes it again.
    /// </summary>
    public abstract class CacheTableAdapter : Component
    {
        public bool ClearBeforeFill { get; set; }

        protected object ausfuehren(Func<SqliteCommand, object> ausfuehrung, string sql, params object[] werte)
        {
            // A new connection per call, so no connection outlives a call and a changed setting
            // takes effect on the next call.
            using (SqliteConnection verbindung = new SqliteConnection(Properties.Settings.Default.MeSH_CacheConnectionString))
            using (SqliteCommand befehl = new SqliteCommand(sql, verbindung))
            {
                // The i-th value binds to @p{i}, so the SQL texts use @p0, @p1 in the order the
                // values are passed; for example, Insert("A01.456", "D006257") binds @p0 to
                // "A01.456".
                for (int i = 0; i < werte.Length; i++)
                    befehl.Parameters.AddWithValue("@p" + i, werte[i]);
                verbindung.Open();
                // The result is returned before the using blocks dispose the command and
                // connection, so the delegate has to finish all of its reading here, as Fill does.
                return ausfuehrung(befehl);
            }
        }

        protected int einfuegen(string sql, params object[] werte)
        {
            // ExecuteNonQuery returns the affected row count as a boxed int, which this cast
            // unboxes.
            return (int)ausfuehren(befehl => befehl.ExecuteNonQuery(), sql, werte);
        }

        /// <summary>
        /// Null for a missing row as well as for a NULL value.
        /// </summary>
        protected string leseText(string sql, params object[] werte)
        {
            // With as, a value that is not text also yields null instead of throwing.
            return ausfuehren(befehl => befehl.ExecuteScalar(), sql, werte) as string;
        }
    }

    public class BaumTableAdapter : CacheTableAdapter
    {
        public int Insert(string Signatur, string MeSH_ID)
        {
            return einfuegen("INSERT INTO Baum (Signatur, [MeSH-ID]) VALUES (@p0, @p1)", Signatur, MeSH_ID);
        }

        public CacheDataSet.BaumDataTable filterBySignatur(string Signatur)
        {
            CacheDataSet.BaumDataTable tabelle = new CacheDataSet.BaumDataTable();
            // ORDER BY compares the signatures as text, so "A01.10" sorts before "A01.2".
            ausfuehren(befehl => new SqliteDataAdapter(befehl).Fill(tabelle),
                "SELECT Signatur, [MeSH-ID] FROM Baum WHERE Signatur LIKE @p0 ORDER BY Signatur", Signatur);
            return tabelle;
        }
    }

    public class LokalisierungTableAdapter : CacheTableAdapter
    {
        public int Insert(string MeSH_ID, string deutsch, string englisch, string beschreibung)
        {
            return einfuegen("INSERT INTO Lokalisierung ([MeSH-ID], deutsch, englisch, beschreibung) VALUES (@p0, @p1, @p2, @p3)",
                MeSH_ID, deutsch, englisch, beschreibung);
        }

        public string getDeutsch(string MeSH_ID)
        {
            return leseText("SELECT deutsch FROM Lokalisierung WHERE [MeSH-ID] = @p0", MeSH_ID);
        }

        public string getEnglisch(string MeSH_ID)
        {
            return leseText("SELECT englisch FROM Lokalisierung WHERE [MeSH-ID] = @p0", MeSH_ID);
        }

        public string getEnglischBeschreibung(string MeSH_ID)
        {
            return leseText("SELECT beschreibung FROM Lokalisierung WHERE [MeSH-ID] = @p0", MeSH_ID);
        }
    }

    public class KonzepteZuBegriffenTableAdapter : CacheTableAdapter
    {
        public int Insert(string MeSH_ID, string ConceptUI)
        {
            return einfuegen("INSERT INTO KonzepteZuBegriffen ([MeSH-ID], ConceptUI) VALUES (@p0, @p1)", MeSH_ID, ConceptUI);
        }
    }

    public class ThesaurusTableAdapter : CacheTableAdapter
    {
        public int Insert(string TermUI, string ConceptUI, string String)
        {
            return einfuegen("INSERT INTO Thesaurus (TermUI, ConceptUI, String) VALUES (@p0, @p1, @p2)", TermUI, ConceptUI, String);
        }
    }

    public class QueriesTableAdapter : CacheTableAdapter
    {
        /// <summary>
        /// Counts the tree entries the viewer shows.
        /// </summary>
        public int countBegriffe()
        {
            // SQLite returns COUNT(*) as a 64-bit integer; Convert.ToInt32 accepts that, where an
            // unboxing cast to int would throw.
            return Convert.ToInt32(ausfuehren(befehl => befehl.ExecuteScalar(), "SELECT COUNT(*) FROM Baum"));
        }
    }
}
