/*
 * Object-persistence contract: insert, replace, update and delete entities, each returning an int,
 * plus raw Execute and Query calls with positional args. Query needs a parameterless constructor
 * to build its results.
 */
using System.Collections;
using System.Collections.Generic;

namespace JALBEREX.Common
{
    public interface IObjectRepository
    {
        int Insert<T>(T entity);
        int InsertAll(IEnumerable objects);
        int InsertOrReplace<T>(T entity);
        int InsertOrReplaceAll<T>(IEnumerable collection);
        int Update<T>(T entity);
        int Delete<T>(T entity);
        int Execute(string query, params object[] args);
        List<T> Query<T>(string query, params object[] args) where T : new();
    }
}
