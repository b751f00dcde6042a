using JALBEREX.Common;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato base das services: a unidade de trabalho das transações.
    /// </summary>
    public interface IServiceBase
    {
        IUnitOfWork UnitOfWork { get; }
    }
}
