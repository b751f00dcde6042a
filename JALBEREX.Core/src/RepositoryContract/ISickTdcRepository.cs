/*
 * Declares one asynchronous call that submits readings, passed as a JSON string, for one piece of
 * equipment.
 */
using System.Threading.Tasks;

namespace JALBEREX.Core.RepositoryContract
{
    public interface ISickTdcRepository
    {
        Task InserirApontamentos(int cdEmpresa, int cdFilial, int cdEquipamento, string json);
    }
}
