using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Common
{
    /// <summary>
    /// Builds and runs a query from named parameters, either typed or by type name.
    /// </summary>
    public interface IQueryService
    {

        //Monta um query de acordo com os parametros
        Task<List<T>> Query<T>(Dictionary<string, object> parameters) where T : new();
        //Busca os dados de acordo com o nome do tipo
        Task<object> Query(string typeName, Dictionary<string, object> parameters);
    }
}
