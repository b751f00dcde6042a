/*
 * Stores objects in a local SQLite file whose name is picked from the decrypted connection string
 * in the configuration. Constructing the repository resolves the ORM from the dependency container
 * and creates the Usuario and Ambiente tables, so later calls find them. Every data method opens a
 * new connection through GetConnectionSQLite, does its work, commits and disposes that connection.
 * No connection is kept across calls, and conexaoDbLocal only points at the most recent one.
 */
using Dapper.Oracle;
using Oracle.ManagedDataAccess.Client;
using PCLExt.FileStorage;
using PCLExt.FileStorage.Folders;
using JALBEREX.Core.Domain.Entity;
using SQLite;
using System; 
using System.Collections;
using System.Collections.Generic;

namespace JALBEREX.Common.ORM
{ 

        public class ObjectRepository : IObjectRepository
    {
        SQLiteConnection conexaoDbLocal;
        private readonly IORM _ORM; 
        #region CONSTRUTOR
        public ObjectRepository()
        {
            _ORM = DependencyContainer.Get<IORM>();
            // Table creation runs on every construction, before any other method can be called.
            CriarTabelas();
        }
        #endregion
        public IORM ORM { get { return _ORM; } }

        #region CONEXAO
        public SQLiteConnection GetConnectionSQLite()
        {
            // The decrypted text is only inspected here to choose the file name and is not used to
            // open a connection.
            var strConexao = DependencyContainer.Get<ICrypto>().Decrypt(JALBEREXContext.Configuration.FilialXML.DsConexaoDB);
            LocalRootFolder localFolder = new LocalRootFolder();
          PCLExt.FileStorage.IFile dbFile;
            // If any one of the four markers is present, the code uses a separate file, so the two
            // setups keep their data apart. A string that contains the listed IP opens
            // PSCFDBHML.db, and any other string opens PSCFDB.db.
            if (strConexao.Contains("PSCFHML") || strConexao.Contains("10.252.131.215") || strConexao.Contains("hml-host-a.example") || strConexao.Contains("hml-host-b.example"))
            {
                // OpenIfExists keeps the existing data, and the file is created only on first use.
                dbFile = localFolder.CreateFile("PSCFDBHML.db", CreationCollisionOption.OpenIfExists);
            }
            else { dbFile = localFolder.CreateFile("PSCFDB.db", CreationCollisionOption.OpenIfExists); }
            // The true argument tells sqlite-net to store DateTime values as ticks.
            conexaoDbLocal = new SQLiteConnection(dbFile.Path, true);
            return conexaoDbLocal;
        }
        #endregion

        #region GENERIC METHODS
        public List<T> GetAll<T>() where T : new()
        {
            using (var db = GetConnectionSQLite())
            {
                // ToList builds the list before the connection is disposed, so callers receive
                // plain objects.
                return db.Table<T>().ToList();
            }
        }

        public int Delete<T>(T entity)
        {
            var result = 0;
            using (var conn = GetConnectionSQLite())
            {
                // sqlite-net deletes the row by the entity's primary key and returns how many rows
                // were removed.
                result = conn.Delete(entity);
                conn.Commit();
            }
            return result;
        }

        public int Execute(string query, params object[] args)
        {
            using (var conn = GetConnectionSQLite())
            {
                // The transaction wraps the raw statement, and the args fill the ? placeholders in
                // order.
                conn.BeginTransaction();
                var result = conn.Execute(query, args);
                conn.Commit();
                return result;
            }
        }

        public int Insert<T>(T entity)
        {
            var result = 0;
            using (var conn = GetConnectionSQLite())
            {
                result = conn.Insert(entity);
                conn.Commit();
            }
            return result;
        }

        public int InsertAll(IEnumerable objects)
        {
            var result = 0;
            using (var conn = GetConnectionSQLite())
            {
                // The true argument runs every insert in one transaction, so a failure leaves none
                // of them inserted.
                result = conn.InsertAll(objects, true);
                conn.Commit();
            }
            return result;
        }

        public int InsertOrReplace<T>(T entity)
        {
            var result = 0;
            using (var conn = GetConnectionSQLite())
            {
                result = conn.InsertOrReplace(entity);
                conn.Commit();
            }
            return result;
        }

        public int InsertOrReplaceAll<T>(IEnumerable collection)
        {
            var result = 0;
            using (var conn = GetConnectionSQLite())
            {
                conn.BeginTransaction();
                // Each element is cast to T, so an element of another type throws
                // InvalidCastException partway through. result keeps only the count of the last
                // call: two items return 1, and an empty collection returns 0.
                foreach (T item in collection)
                {
                    result = conn.InsertOrReplace(item);
                }
                conn.Commit();
            }
            return result;
        }

        public int InsertOrReplaceAll<T>(IEnumerable<T> collection)
        {
            // The cast makes the call resolve to the non-generic overload instead of recursing, so
            // both overloads share one loop.
            return InsertOrReplaceAll<T>((IEnumerable)collection);
        }

        public List<T> Query<T>(string query, params object[] args) where T : new()
        {
            using (var conn = GetConnectionSQLite())
            {
                return conn.Query<T>(query, args);
            }
        }
        public int Update<T>(T entity)
        {
            var result = 0;
            using (var conn = GetConnectionSQLite())
            {
                // The update matches the entity by primary key and returns how many rows changed.
                result = conn.Update(entity);
                conn.Commit();
            }
            return result;
        }
        #endregion

        #region ESPECIFIC METHODS
        public void CriarTabelas()
        {
            try
            {
                using (SQLiteConnection conn = GetConnectionSQLite())
                {
                    conn.CreateTable<DbUsuarioInspecao>();
                    conn.CreateTable<DbAmbiente>();
                }
            }
            catch
            {
                throw;
            }
        }
        #endregion

        #region DBOBJECTS

        /// <summary>
        /// The attribute names the SQLite table Usuario instead of using the class name.
        /// </summary>
        [TableAttribute("Usuario")]
        public class DbUsuarioInspecao
        {
            public string CdUsuario { get; set; }
            public string DsUsuario { get; set; }
            public DateTime DtUltimoAcesso { get; set; }
             
        }
        /// <summary>
        /// DbAmbiente takes its columns from ParametroAmbiente, and its parameterless constructor
        /// meets the new() constraint of GetAll and Query.
        /// </summary>
        [TableAttribute("Ambiente")]
        public class DbAmbiente : ParametroAmbiente
        {
            public DbAmbiente() 
            {}
        }
        #endregion
    }
} 
