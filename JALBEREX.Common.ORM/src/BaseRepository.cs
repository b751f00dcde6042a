/*
 * Gives repositories an injected ORM and environment, reads the current date from the database
 * server through a single scalar query, and reports connectivity from a Conectivity instance that
 * each repository creates for itself.
 */
using PCLExt.FileStorage.Folders; 
using Oracle.ManagedDataAccess.Client;
using JALBEREX.Core.Domain.Entity;
using System; 
namespace JALBEREX.Common.ORM
{ 
        public class BaseRepository : IRepository
    {
        private readonly IORM _ORM;
        private readonly JALBEREXEnvironment _Environment;
        public Conectivity conexao = new Conectivity();

        public BaseRepository(IORM orm, JALBEREXEnvironment env)
        {
            _ORM = orm;
            _Environment = env;
        }

        public IORM ORM { get { return _ORM; } }
        public JALBEREXEnvironment Environment { get { return _Environment; } }

        public DateTime GetServerDate()
        {
            // Oracle's sysdate read from dual returns the database server's clock, not the device
            // clock.
            string sql = "SELECT sysdate from dual";
            return _ORM.ExecuteScalar<DateTime>(sql); 
        } 

        public async System.Threading.Tasks.Task<bool> VerificaConexao()
        {
            // The connectivity check runs synchronously, and its result is only wrapped in an
            // already-completed task.
            return await System.Threading.Tasks.Task.FromResult(conexao.IsConnected());
        }
    }
} 
