/*
 * Tests ORMOracle without a database. OracleError builds an OracleException through its non-public
 * constructor, and Call runs a non-public ORMOracle method, picking the overload whose first
 * parameter type matches the first argument. Error 20001 must become a JALBEREXException holding
 * only the procedure's message, and other errors must be rethrown as they are. A SQLite in-memory
 * connection checks that mapping by description lasts for one call. A real OracleCommand checks
 * how cursor, output and LOB parameters are added and how outputs are read back.
 */
using Dapper;
using Dapper.Oracle;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using Microsoft.Data.Sqlite;
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using Xunit;

namespace JALBEREX.Tests.ORM
{
    public class ORMOracleTests
    {
        private static OracleException OracleError(int number, string message)
        {
            var ctor = typeof(OracleException).GetConstructor(BindingFlags.NonPublic | BindingFlags.Instance, null,
                new[] { typeof(int), typeof(string), typeof(string), typeof(string), typeof(int) }, null);
            // Arguments: error number, data source, procedure, message, and a final 0.
            return (OracleException)ctor.Invoke(new object[] { number, "ds", "proc", message, 0 });
        }

        private static object Call(ORMOracle orm, string name, params object[] args)
        {
            // Picks the overload by the runtime type of args[0]: a string, a string array or a
            // dictionary; args[0] must not be null.
            foreach (var m in typeof(ORMOracle).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance))
                if (m.Name == name && m.GetParameters()[0].ParameterType == args[0].GetType())
                    return m.Invoke(orm, args);
            throw new MissingMethodException(name);
        }

        /// <summary>
        /// One-line case: only the text after "ORA-20001: " is kept and the ORA-06512 line is
        /// dropped. Second case: the empty line is dropped and the two text lines are joined by
        /// Environment.NewLine, which the "|" in the expected value stands for.
        /// </summary>
        [Theory]
        [InlineData("ORA-20001: Saldo insuficiente\nORA-06512: at line 5", "Saldo insuficiente")]
        [InlineData("ORA-20001: Palete bloqueado\r\n\r\nVerifique o endereço\nORA-06512: at \"JALBEREX7521\", line 12", "Palete bloqueado|Verifique o endereço")]
        public void HandleOracleException_20001_GivesTheProcedureMessageAlone(string oracleMessage, string expected)
        {
            var orm = new ORMOracle();
            var ex = Assert.Throws<JALBEREXException>(() => orm.HandleOracleException(OracleError(20001, oracleMessage)));
            Assert.Equal(expected.Replace("|", Environment.NewLine), ex.Message);
        }

        [Fact]
        public void HandleOracleException_OtherErrors_AreRethrownAsTheyAre()
        {
            var oraEx = OracleError(942, "ORA-00942: table or view does not exist");
            // The very same exception object comes back, not a wrapped one.
            Assert.Same(oraEx, Assert.Throws<OracleException>(() => new ORMOracle().HandleOracleException(oraEx)));
        }

        [Fact]
        public void LoadList_MapByDescription_MapsColumnsByDescriptionOnlyForThatCall()
        {
            const string sql = "select 'jsilva' as CD_USUARIO, 'JOAO SILVA' as nm_usuario";
            new SQLite.SQLiteConnection(":memory:").Dispose(); // sets up the SQLite provider for Microsoft.Data.Sqlite too
            var orm = new ORMOracle { Connection = new SqliteConnection("Data Source=:memory:") };
            // The fourth argument true maps columns by description, so CD_USUARIO and nm_usuario
            // fill CdUsuario and NmUsuario.
            var usuario = Assert.Single(orm.LoadList<Usuario>(sql, null, null, true, CommandType.Text));
            Assert.Equal(("jsilva", "JOAO SILVA"), (usuario.CdUsuario, usuario.NmUsuario));

            // The map is reset after the call, so by name the columns no longer match.
            orm.Connection = new SqliteConnection("Data Source=:memory:");
            // With false and a new connection, the names do not match and CdUsuario stays null.
            usuario = Assert.Single(orm.LoadList<Usuario>(sql, null, null, false, CommandType.Text));
            Assert.Null(usuario.CdUsuario);
        }

        [Fact]
        public void CursorOutputAndLobParameters_ReachTheCommandAndOutputsComeBack()
        {
            var orm = new ORMOracle();
            // A null value must reach the command as DBNull.Value.
            var args = new OracleDynamicParameters(new Dictionary<string, object> { { "p_cd_empresa", 1 }, { "p_ds", null } });
            // An empty name adds no cursor, and the call returns null.
            Assert.Null(Call(orm, "AddRefCursorParameter", "", args));
            Call(orm, "AddRefCursorParameter", new[] { "o_rcNota", "o_rcItem" }, args);
            var saida = new Dictionary<string, object> { { "p_seq_oc", 5 } };
            // Outputs go in as InputOutput with size 2000 and keep their starting value, here 5.
            Call(orm, "AddOutputParameter", saida, args);
            // A byte array becomes a Blob and a string a Clob.
            Call(orm, "AddLobParameter", new Dictionary<string, object> { { "p_arquivo", new byte[] { 1, 2 } }, { "p_json", "{}" } }, args);

            var cmd = new OracleCommand();
            ((SqlMapper.IDynamicParameters)args).AddParameters(cmd, null);

            // BindByName is on, so parameters match by name, not by position.
            Assert.True(cmd.BindByName);
            Assert.Equal((ParameterDirection.Input, (object)1), (cmd.Parameters["p_cd_empresa"].Direction, cmd.Parameters["p_cd_empresa"].Value));
            Assert.Equal(DBNull.Value, cmd.Parameters["p_ds"].Value);
            foreach (var cursor in new[] { "o_rcNota", "o_rcItem" })
                Assert.Equal((OracleDbType.RefCursor, ParameterDirection.Output), (cmd.Parameters[cursor].OracleDbType, cmd.Parameters[cursor].Direction));
            Assert.Equal((ParameterDirection.InputOutput, 2000, (object)5), (cmd.Parameters["p_seq_oc"].Direction, cmd.Parameters["p_seq_oc"].Size, cmd.Parameters["p_seq_oc"].Value));
            Assert.Equal(OracleDbType.Blob, cmd.Parameters["p_arquivo"].OracleDbType);
            Assert.Equal(OracleDbType.Clob, cmd.Parameters["p_json"].OracleDbType);

            // ODP.NET gives outputs back as its own types; only the caller's keys are written back.
            cmd.Parameters["p_seq_oc"].Value = new OracleDecimal(42);
            // The OracleDecimal 42 is written back as a plain number under p_seq_oc, and no other
            // key is added.
            Call(orm, "GetOutputParameter", saida, args);
            Assert.Single(saida);
            Assert.Equal(42, Convert.ToInt32(saida["p_seq_oc"]));
        }
    }
}
