/*
 * Disposable transaction scope: BeginTransaction, then Commit or Rollback, plus remote connection
 * selection.
 */
using System;

namespace JALBEREX.Common
{
    public interface IUnitOfWork : IDisposable
    {
        void BeginTransaction();
        void Commit();
        void Rollback();
        void SetRemoteConnection(int cdEmpresa, int cdFilial);
    }
}
