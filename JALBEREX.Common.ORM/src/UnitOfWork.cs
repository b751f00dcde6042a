/*
 * Runs a sequence of IORM calls in one ReadCommitted transaction. Once the session holds the
 * transaction, its query methods reuse that connection and leave it open. Commit and Rollback act
 * only if the connection is still open, then always dispose the transaction and the session's
 * connection. SetRemoteConnection points the session at one configured filial.
 */
using JALBEREX.Common.XML;
using System;
using System.Data;
using System.Linq;

namespace JALBEREX.Common.ORM
{
	public sealed class UnitOfWork : IUnitOfWork, IDisposable
	{
		#region Fields
		private readonly IORM _session;
		#endregion

		#region Constructor
		public UnitOfWork(IORM session)
		{
			_session = session;
		}
		#endregion

		#region Methods
		#region Control Methods
		public void BeginTransaction()
		{
			_session.Transaction = _session.Connection.BeginTransaction(IsolationLevel.ReadCommitted);
		}
		public void Commit()
		{
			try
			{
				if (_session.Transaction?.Connection?.State == ConnectionState.Open)
					_session.Transaction?.Commit();
			}
			finally
			{
				Dispose();
			}
		}
		public void Rollback()
		{
			try
			{
				if (_session.Transaction?.Connection?.State == ConnectionState.Open)
					_session.Transaction?.Rollback();
			}
			finally
			{
				Dispose();
			}
		}
		public void Dispose()
		{
			// The transaction is cleared before disposing the session, because the session keeps
			// its connection only while a transaction is set; the session must also implement
			// IDisposable.
			_session.Transaction?.Dispose();
			_session.Transaction = null;

			((IDisposable)_session).Dispose();
		} 
		#endregion

		/// <summary>
		/// Set this before the session first opens a connection. Any existing connection stays in
		/// use until it is disposed, and exactly one configured filial may match the company and
		/// filial pair.
		/// </summary>
		public void SetRemoteConnection(int cdEmpresa, int cdFilial)
		{
			if (cdEmpresa == 0 || cdFilial == 0)
				throw new JALBEREXException("Empresa ou filial não informada corretamente para conexão remota.");

			if (JALBEREXContext.Configuration?.FiliaisXML == null)
				throw new JALBEREXException("Arquivo de confiuguração não encontrado");
			
			var filial = JALBEREXContext.Configuration.FiliaisXML.FindAll(f => f.CdEmpresa == cdEmpresa && f.CdFilial == cdFilial);

			if (filial == null || filial.Count == 0)
				throw new JALBEREXException("Filial informada não encontrada no arquivo de confiuguração.");

			if (filial.Count > 1)
				throw new JALBEREXException($"Foi encontrada mais de uma filial para {cdEmpresa}/{cdFilial} no settings.");

			_session.FilialRemoteConnection = filial.FirstOrDefault();
		}
		#endregion
	}
}
