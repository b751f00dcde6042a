/*
 * Tests ObjectRepository against real SQLite files kept in a temporary folder of their own for
 * each test. LocalDbTest points XDG_DATA_HOME at that folder and swaps the global dependency
 * service and configuration for ones holding an encrypted connection string. Its Dispose puts all
 * three back and deletes the folder. The derived tests check which database file a connection
 * string selects, that rows written by one repository are read by another, and that a bulk write
 * fails as a whole.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Common.XML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Xunit;
using static JALBEREX.Common.ORM.ObjectRepository;

namespace JALBEREX.Tests.ORM
{
    /// <summary>
    /// The local SQLite files go to a fresh folder standing for the app's local folder.
    /// </summary>
    public abstract class LocalDbTest : IDisposable
    {
        /// <summary>
        /// Answers every Get&lt;T&gt; with a new Crypto cast to T, so any type Crypto does not
        /// implement gets null; string lookups and registrations do nothing.
        /// </summary>
        private class CryptoDependencies : IDependencyService
        {
            public object Get(string typeName) => null;
            public void Register<T, TImpl>(InstanceType instanceType = InstanceType.NewInstance) where T : class where TImpl : class, T { }
            public T Get<T>() where T : class => new Crypto() as T;
        }

        /// <summary>
        /// A new GUID per instance; xUnit builds one instance per test, so no two tests share a
        /// database file.
        /// </summary>
        protected readonly string pastaLocal = Path.Combine(Path.GetTempPath(), "jbx-orm-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// These three fields are set by field initializers, which run before the constructor body
        /// replaces the values, so Dispose restores what was there before the test.
        /// </summary>
        private readonly string xdgDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly IDependencyService dependencias = DependencyContainer.DependencyService;
        private readonly Configuration configuracao = JALBEREXContext.Configuration;

        protected LocalDbTest()
        {
            // The app's local folder on this machine is XDG_DATA_HOME (LocalApplicationData).
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", pastaLocal);
            DependencyContainer.DependencyService = new CryptoDependencies();
            // A default connection, so tests that never call Conexao still have a configuration to
            // open.
            Conexao("User Id=jalberex;Data Source=127.0.0.1/PSCF");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", xdgDataHome);
            DependencyContainer.DependencyService = dependencias;
            JALBEREXContext.Configuration = configuracao;
            Directory.Delete(pastaLocal, true);
        }

        protected static void Conexao(string dataSource)
        {
            // Stored encrypted with the same Crypto type that CryptoDependencies hands out; each
            // call replaces the whole Configuration.
            JALBEREXContext.Configuration = new Configuration { FilialXML = new FilialXML { DsConexaoDB = new Crypto().Encrypt(dataSource) } };
        }
    }

    public class ObjectRepositoryTests : LocalDbTest
    {
        /// <summary>
        /// The file depends on both host and service. Only the first row's host with service PSCF
        /// gives PSCFDB.db. The HML service on that host, or PSCF on another host, both give
        /// PSCFDBHML.db.
        /// </summary>
        [Theory]
        [InlineData("User Id=jalberex;Data Source=127.0.0.1/PSCF", "PSCFDB.db")]
        [InlineData("User Id=jalberex;Data Source=127.0.0.1/PSCFHML", "PSCFDBHML.db")]
        [InlineData("User Id=jalberex;Data Source=hml-host-b.example/PSCF", "PSCFDBHML.db")]
        public void GetConnectionSQLite_OpensTheFileOfTheEnvironmentInTheLocalFolder(string dataSource, string arquivo)
        {
            Conexao(dataSource);
            using (var conn = new ObjectRepository().GetConnectionSQLite())
            {
                Assert.Equal(Path.Combine(pastaLocal, arquivo), conn.DatabasePath);
                // The folder is fresh, so finding both tables means opening the connection created
                // the schema.
                Assert.Equal(2, conn.ExecuteScalar<int>("SELECT count(*) FROM sqlite_master WHERE name IN ('Usuario', 'Ambiente')"));
            }
        }

        [Fact]
        public void Rows_OutliveTheRepositoryThatWroteThem()
        {
            var acesso = new DateTime(2026, 3, 1, 7, 30, 15);
            // Each step uses a new ObjectRepository, so the row must live in the file, not in one
            // repository's state.
            new ObjectRepository().Insert(new DbUsuarioInspecao { CdUsuario = "jsilva", DsUsuario = "Joao", DtUltimoAcesso = acesso });

            var usuario = Assert.Single(new ObjectRepository().GetAll<DbUsuarioInspecao>());
            // The DateTime carries seconds and must come back equal, so the stored value keeps at
            // least second precision.
            Assert.Equal(("jsilva", acesso), (usuario.CdUsuario, usuario.DtUltimoAcesso));
            // Execute returns the number of rows the DELETE removed: one here.
            Assert.Equal(1, new ObjectRepository().Execute("DELETE FROM Usuario WHERE CdUsuario = ?", "jsilva"));
            Assert.Empty(new ObjectRepository().Query<DbUsuarioInspecao>("SELECT * FROM Usuario"));
        }

        [Fact]
        public void InsertOrReplaceAll_WritesAllOrNothing()
        {
            var repositorio = new ObjectRepository();
            var usuarios = new List<DbUsuarioInspecao> { new DbUsuarioInspecao { CdUsuario = "a" }, new DbUsuarioInspecao { CdUsuario = "b" } };
            // The count of the last row only, not the total.
            Assert.Equal(1, repositorio.InsertOrReplaceAll(usuarios));

            // The ArrayList's second item is a string, so the cast fails after the first item; the
            // count staying at 2 shows that row "c" was not kept either.
            Assert.Throws<InvalidCastException>(() => repositorio.InsertOrReplaceAll<DbUsuarioInspecao>(new ArrayList { new DbUsuarioInspecao { CdUsuario = "c" }, "d" }));
            Assert.Equal(2, repositorio.GetAll<DbUsuarioInspecao>().Count);
        }
    }
}
