// Stand-in for the Dapper.Oracle package (not served): only the members ORMOracle calls.
// Dapper's IDynamicParameters over ODP.NET OracleParameters; output ones (ref cursors too) are read back.
using Oracle.ManagedDataAccess.Client;
using Oracle.ManagedDataAccess.Types;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Dapper.Oracle
{
    /// <summary>
    /// Only three mapping types are here, whereas Dapper.Oracle's OracleMappingType also covers
    /// ODP.NET's other types (Varchar2, Int32, Date and so on); AddParameters turns each of these
    /// three into the OracleDbType of the same name.
    /// </summary>
    public enum OracleMappingType
    {
        Blob,
        Clob,
        RefCursor
    }

    public class OracleDynamicParameters : SqlMapper.IDynamicParameters
    {
        private class ParamInfo
        {
            public object Value;
            public OracleMappingType? DbType;
            public ParameterDirection Direction;
            public int? Size;
            public OracleParameter AttachedParam;
        }

        private readonly Dictionary<string, ParamInfo> parameters = new Dictionary<string, ParamInfo>();

        public OracleDynamicParameters()
        {
        }

        public OracleDynamicParameters(Dictionary<string, object> template)
        {
            if (template != null)
                foreach (var item in template)
                    Add(item.Key, item.Value);
        }

        public IEnumerable<string> ParameterNames => parameters.Keys.ToList();

        public void Add(string name, object value = null, OracleMappingType? dbType = null, ParameterDirection? direction = null, int? size = null)
        {
            parameters[Clean(name)] = new ParamInfo { Value = value, DbType = dbType, Direction = direction ?? ParameterDirection.Input, Size = size };
        }

        public T Get<T>(string name)
        {
            var info = parameters[Clean(name)];
            var val = info.AttachedParam == null ? info.Value : info.AttachedParam.Value;
            // ODP.NET hands output values back as its own types (OracleString, OracleDecimal...).
            if (val is INullable nullable && !(val is OracleRefCursor))
                val = nullable.IsNull ? null : val.GetType().GetProperty("Value")?.GetValue(val) ?? val;
            if (val == null || val == DBNull.Value)
                return default;
            return (T)val;
        }

        void SqlMapper.IDynamicParameters.AddParameters(IDbCommand command, SqlMapper.Identity identity)
        {
            if (command is OracleCommand oracleCommand)
                oracleCommand.BindByName = true;

            foreach (var item in parameters)
            {
                var p = (OracleParameter)command.CreateParameter();
                p.ParameterName = item.Key;
                p.Direction = item.Value.Direction;
                var val = item.Value.Value;
                p.Value = val is Enum ? Convert.ChangeType(val, Enum.GetUnderlyingType(val.GetType())) : val ?? DBNull.Value;
                if (item.Value.DbType != null)
                    p.OracleDbType = item.Value.DbType == OracleMappingType.RefCursor ? OracleDbType.RefCursor
                        : item.Value.DbType == OracleMappingType.Blob ? OracleDbType.Blob : OracleDbType.Clob;
                if (item.Value.Size != null)
                    p.Size = item.Value.Size.Value;
                command.Parameters.Add(p);
                item.Value.AttachedParam = p;
            }
        }

        private static string Clean(string name)
        {
            return !string.IsNullOrEmpty(name) && (name[0] == '@' || name[0] == ':' || name[0] == '?') ? name.Substring(1) : name;
        }
    }
}
