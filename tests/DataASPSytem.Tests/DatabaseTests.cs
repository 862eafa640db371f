/*
 * Tests the Echo.EDatabase operators against real databases: the default connection from config
 * (which must be SQLite), a configured connection named "Unreachable" that cannot open, and a
 * MariaDB server under the name "MySql". xUnit builds a new DatabaseTests instance for each test,
 * so Schema.Create runs before every test. The exact row counts the tests assert rely on
 * Schema.Create leaving the tables empty. The assembly attribute makes tests run one at a time,
 * because they share database tables and the global log4net configuration.
 */
using System;
using System.Configuration;
using System.Data;
using System.Linq;
using Echo.EDatabase;
using log4net.Appender;
using log4net.Config;
using log4net.Core;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DataASPSytem.Tests
{
    public class DatabaseTests
    {
        /// <summary>
        /// Each test gets its own operator, built from the default connection named in config.
        /// </summary>
        private readonly IDbOperater _db = DbOperFactory.GetDbOper();

        public DatabaseTests()
        {
            Schema.Create(_db);
        }

        private long Count(string table)
        {
            // Providers can return count(*) as different numeric types. Convert.ToInt64 turns any
            // of them into a long.
            return Convert.ToInt64(_db.ExecuteScalar("select count(*) from " + table));
        }

        [Fact]
        public void DefaultOperatorLoadsTableWithWhereAndOrder()
        {
            // Later tests rely on SQLite behaviour, so the default operator's type is checked
            // first.
            Assert.IsType<SQLiteOperater>(_db);
            _db.ExecuteNoQuerys(new[]
            {
                "insert into PATIENTDATA(ID,DATETIME,ETCO2) values('1','2026-12-14 10:00:00',5)",
                "insert into PATIENTDATA(ID,DATETIME,ETCO2) values('1','2026-12-14 10:00:12',6)",
                "insert into PATIENTDATA(ID,DATETIME,ETCO2) values('2','2026-12-14 10:00:24',7)",
            });

            // The arguments are the table, the where text and the order text. ID='1' drops the
            // 10:00:24 row, and the descending order puts 10:00:12 (ETCO2 6) ahead of 10:00:00
            // (ETCO2 5).
            DataTable table = _db.LoadTable("PATIENTDATA", "ID='1'", "DATETIME desc");

            Assert.Equal(new[] { 6.0, 5.0 }, table.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["ETCO2"])));
        }

        [Fact]
        public void BadStatementAmongSeveralDoesNotStopTheRest()
        {
            // Each statement runs on its own. The middle insert fails on the missing table, yet
            // both PATIENTMACHINE inserts land, giving a count of 2.
            _db.ExecuteNoQuerys(new[]
            {
                "insert into PATIENTMACHINE values('1',1,0)",
                "insert into NOSUCHTABLE values(1)",
                "insert into PATIENTMACHINE values('2',1,0)",
            });

            Assert.Equal(2, Count("PATIENTMACHINE"));
        }

        [Fact]
        public void TransactionCommitsOrRollsBackAsAWhole()
        {
            // The first batch commits both rows. The second fails on its second statement, so row
            // '3' is rolled back. The array form of ExecuteNonQuery behaves the same way: '4' and
            // '5' are kept and '6' is dropped, leaving 1, 2, 4, 5.
            _db.ExecuteNonQueryTransaction("insert into PATIENTMACHINE values('1',1,0); insert into PATIENTMACHINE values('2',1,0)");
            _db.ExecuteNonQueryTransaction("insert into PATIENTMACHINE values('3',1,0); insert into NOSUCHTABLE values(1)");
            _db.ExecuteNonQuery(new[] { "insert into PATIENTMACHINE values('4',1,0)", "insert into PATIENTMACHINE values('5',1,0)" });
            _db.ExecuteNonQuery(new[] { "insert into PATIENTMACHINE values('6',1,0)", "insert into NOSUCHTABLE values(1)" });

            Assert.Equal(new[] { "1", "2", "4", "5" }, _db.LoadTable("PATIENTMACHINE", null, "ID").Rows.Cast<DataRow>().Select(r => r["ID"].ToString()));
        }

        [Fact]
        public void TransactionOnADatabaseThatCannotOpenIsLogged()
        {
            IDbOperater unreachable = DbOperFactory.GetDbOper("Unreachable");
            MemoryAppender log = new MemoryAppender();
            // Attaches the memory appender to log4net's root logger, so error events logged by the
            // operator can be read back below. This changes global logging state for the whole
            // test run.
            BasicConfigurator.Configure(log);

            // The call must not throw. The failure shows only as an Error event whose message
            // starts with the method's name.
            unreachable.ExecuteNonQueryTransaction("insert into PATIENTMACHINE values('1',1,0)");

            Assert.Contains(log.GetEvents(), e => e.Level == Level.Error && e.RenderedMessage.StartsWith("ExecuteNonQueryTransaction:"));
        }

        [Fact]
        public void ParametersCarryValuesAndDatesAsTimeText()
        {
            DateTime time = new DateTime(2026, 12, 14, 10, 0, 12);

            // The apostrophe in O'Brien would end a quoted SQL literal, but passed as a parameter
            // it is stored as written.
            int rows = _db.ExecuteNonQuery("insert into PATIENTDATA(ID,DATETIME,ETCO2) values(@id,@time,@etco2)",
                new[] { _db.CreateParameter("@id", "O'Brien"), _db.CreateParameter("@time", time), _db.CreateParameter("@etco2", 5.5) });

            Assert.Equal(1, rows);
            // Finds the row with the literal produced by GetTimeString. This only matches if the
            // DateTime parameter was stored in that same text form.
            Assert.Equal("O'Brien", _db.LoadTable("select ID from PATIENTDATA where DATETIME=" + _db.GetTimeString(time)).Rows[0]["ID"]);
            DataTable table = _db.LoadTable("select ETCO2 from PATIENTDATA where ID=@id and DATETIME>=@from",
                new[] { _db.CreateParameter("@id", "O'Brien"), _db.CreateParameter("@from", time.Date) });
            Assert.Equal(5.5, Convert.ToDouble(table.Rows[0]["ETCO2"]));
            // A failing parameterized statement yields 0 rows affected instead of an exception.
            Assert.Equal(0, _db.ExecuteNonQuery("insert into NOSUCHTABLE values(@id)", new[] { _db.CreateParameter("@id", 1) }));
        }

        [Fact]
        public void CanAccessOnlyAConfiguredDatabase()
        {
            IDbOperater missing = new SQLiteOperater();
            // Names a connection that does not exist in config. CanAccess then reports false
            // instead of throwing.
            missing.ConnectString = "NoSuchConnection";

            Assert.True(_db.CanAccess());
            Assert.False(missing.CanAccess());
            // "Unreachable" is configured but cannot be opened, which also gives false.
            Assert.False(DbOperFactory.GetDbOper("Unreachable").CanAccess());
        }

        [Fact]
        public void UnknownConnectionNameGivesNoOperator()
        {
            // An unknown name gives null rather than an exception.
            Assert.Null(DbOperFactory.GetDbOper("NoSuchConnection"));
        }

        [Fact]
        public void EachOperatorWritesTimeInItsDialect()
        {
            // The 250 ms appear only in MySqlOperater's text, as .250. Access puts # around the
            // time, Oracle wraps it in to_date with an HH24 mask, and the other operators drop the
            // milliseconds.
            DateTime time = new DateTime(2026, 12, 14, 9, 5, 7, 250);

            Assert.Equal("#2026-12-14 09:05:07#", new AccessOperater().GetTimeString(time));
            Assert.Equal("'2026-12-14 09:05:07'", new MsSqlOperater().GetTimeString(time));
            Assert.Equal("to_date('2026-12-14 09:05:07', 'yyyy-MM-dd HH24:MI:SS')", new OracleOperater().GetTimeString(time));
            Assert.Equal("'2026-12-14 09:05:07'", new SQLiteOperater().GetTimeString(time));
            Assert.Equal("'2026-12-14 09:05:07.250'", new MySqlOperater().GetTimeString(time));
            Assert.Equal("'2026-12-14 09:05:07'", new MySqlOperaterX().GetTimeString(time));
        }
    }

    public class MySqlTests
    {
        /// <summary>
        /// If config has no "MySql" connection string, this initializer throws when the class is
        /// first used, so every test in the class fails.
        /// </summary>
        private static readonly string ConnectionString = ConfigurationManager.ConnectionStrings["MySql"].ConnectionString;

        [Fact]
        public void NamedMySqlConnectionReachesMariaDb()
        {
            IDbOperater oper = DbOperFactory.GetDbOper("MySql");

            Assert.IsType<MySqlOperater>(oper);
            // The server's version text must contain MariaDB; a plain MySQL server fails this
            // test.
            Assert.Contains("MariaDB", oper.ExecuteScalar("select version()").ToString());
        }

        [Fact]
        public void MySqlOperaterXRunsStatementsAgainstMariaDb()
        {
            // This constructor takes the connection string text itself, not the name of a
            // configured connection.
            IDbOperater oper = new MySqlOperaterX(ConnectionString);
            DateTime time = new DateTime(2026, 12, 14, 10, 0, 12);
            Assert.True(oper.CanAccess());
            Schema.Create(oper);

            oper.ExecuteNonQuery(new[] { "insert into PATIENTMACHINE values('1',1,0)", "insert into PATIENTMACHINE values('2',1,0)" });
            // The array form rolls back as a whole, so '3' is missing from the expected 1, 2, 4.
            oper.ExecuteNonQuery(new[] { "insert into PATIENTMACHINE values('3',1,0)", "insert into NOSUCHTABLE values(1)" });
            oper.ExecuteNonQueryTransaction("insert into PATIENTMACHINE values('4',2,1)");
            // Only the id and the time are parameters; the ETCO2 value 4.5 is written into the SQL
            // text.
            int rows = oper.ExecuteNonQuery("insert into PATIENTDATA(ID,DATETIME,ETCO2) values(@id,@time,4.5)",
                new[] { oper.CreateParameter("@id", "1"), oper.CreateParameter("@time", time) });

            Assert.Equal(new[] { "1", "2", "4" }, oper.LoadTable("PATIENTMACHINE", null, "ID").Rows.Cast<DataRow>().Select(r => r["ID"].ToString()));
            Assert.Equal(1, rows);
            DataTable table = oper.LoadTable("select ETCO2 from PATIENTDATA where DATETIME=@time", new[] { oper.CreateParameter("@time", time) });
            Assert.Equal(4.5, Convert.ToDouble(table.Rows[0]["ETCO2"]));
        }

        [Fact]
        public void MySqlOperaterXWithoutConnectionStringRefuses()
        {
            // Assert.Throws requires exactly System.Exception, not a subclass. The message must
            // match the text checked below.
            Exception ex = Assert.Throws<Exception>(() => new MySqlOperaterX().LoadTable("select 1"));

            Assert.Equal("连接串未定义", ex.Message);
        }
    }
}
