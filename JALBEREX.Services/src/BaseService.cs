/*
 * Base for the services: it keeps the unit of work given to the constructor and exposes it
 * read-only, so derived services can begin, commit and roll back transactions.
 */
using JALBEREX.Common;

namespace JALBEREX.Services
{
    public class BaseService : IServiceBase
    {
        private readonly IUnitOfWork _UnitOfWork;

        public BaseService(IUnitOfWork unit)
        {
            _UnitOfWork = unit;
        }

        public IUnitOfWork UnitOfWork
        {
            get { return _UnitOfWork; }
        }
    }
}
