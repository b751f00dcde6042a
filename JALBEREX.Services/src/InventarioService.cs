/*
 * Runs stock-inventory operations on pallets and boxes: listing inventories and chambers, reading
 * pallet details and volume dates, inserting, generating and removing pallets, moving them to
 * positions or stock locations, recording counts, and posting gains. Read-only lookups forward
 * straight to the business object. Every other method runs its single business call between
 * BeginTransaction and Commit on the shared unit of work. On any exception it calls Rollback and
 * rethrows. Because the unit of work comes from BaseService and is shared, each transactional
 * method assumes no other transaction is open on it when called.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;

namespace JALBEREX.Services
{
    public class InventarioService : BaseService, IInventarioService
    {
        /// <summary>
        /// Business object holding the inventory rules; this class only adds transaction handling
        /// around it.
        /// </summary>
        private readonly IInventarioBusiness InventarioBusiness;
        public InventarioService(IUnitOfWork unit, IInventarioBusiness business) : base(unit)
        {
            this.InventarioBusiness = business;
        }

        /// <summary>
        /// Lists inventories for the company and branch, with no transaction.
        /// </summary>
        public async Task<List<Inventario>> Listar(int cdEmpresa, int cdFilial)
        {
            return await this.InventarioBusiness.Listar(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Chambers are listed for one inventory code.
        /// </summary>
        public async Task<List<EstocagemFisica>> ListarCamaras(int cdEmpresa, int cdFilial, int cdInventario)
        {
            return await this.InventarioBusiness.ListarCamaras(cdEmpresa, cdFilial, cdInventario);
        }

        /// <summary>
        /// Unlike ConsultarDetalhePalete, this call runs inside a transaction. The Result is
        /// returned after Commit whatever it holds, so a failure reported inside the Result rather
        /// than thrown is still committed.
        /// </summary>
        public async Task<Result<InventarioDetalhe>> ObterDetalhePalete(InventarioDetalhe invDet)
        {
            try
            {
                // The transaction must be open before the business call so its work is included in
                // the later Commit or Rollback.
                this.UnitOfWork.BeginTransaction();
                Result<InventarioDetalhe> retorno = await this.InventarioBusiness.ObterDetalhePalete(invDet);
                // Reached only after the awaited call completes without throwing. If Commit itself
                // throws, the catch block rolls back.
                this.UnitOfWork.Commit();
                return retorno;
            }
            catch (Exception exc)
            {
                // Undoes any work done in this transaction before the exception goes back to the
                // caller.
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Reads the pallet detail without opening a transaction.
        /// </summary>
        public async Task<InventarioDetalhe> ConsultarDetalhePalete(InventarioDetalhe invDet)
        {
            return await this.InventarioBusiness.ConsultarDetalhePalete(invDet);
        }

        /// <summary>
        /// Same begin, commit and rollback sequence as ObterDetalhePalete, but it returns the
        /// detail object directly instead of a Result.
        /// </summary>
        public async Task<InventarioDetalhe> ObterDetalheCaixa(InventarioDetalhe invDet)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                InventarioDetalhe retorno = await this.InventarioBusiness.ObterDetalheCaixa(invDet);
                this.UnitOfWork.Commit();
                return retorno;
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Returns the volume dates for one pallet barcode within an inventory, with no
        /// transaction.
        /// </summary>
        public async Task<List<InventarioDetalheVolume>> ObterDatasPaleteVolume(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            return await this.InventarioBusiness.ObterDatasPaleteVolume(cdEmpresa, cdFilial, cdInventario, cdBarraPalete);
        }

        /// <summary>
        /// Local and sub-local stock codes are optional here, while AtualizarLocalEstoquePalete
        /// requires both.
        /// </summary>
        public async Task InserirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int? cdLocalEstoque, int? cdSublocalEstoque)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.InserirPalete(cdEmpresa, cdFilial, cdInventario, cdBarraPalete, cdUsuario, cdLocalEstoque, cdSublocalEstoque);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Removes a pallet from an inventory inside its own transaction.
        /// </summary>
        public async Task ExcluirPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.ExcluirPalete(cdEmpresa, cdFilial, cdInventario, cdBarraPalete);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Builds a pallet from a volume barcode. The returned string comes from the business layer
        /// and is returned after Commit.
        /// </summary>
        public async Task<string> GerarPalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraVolume, string cdUsuario)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                string retorno = await this.InventarioBusiness.GerarPalete(cdEmpresa, cdFilial, cdInventario, cdBarraVolume, cdUsuario);
                this.UnitOfWork.Commit();
                return retorno;
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Returns a string from the business layer rather than a bool; its meaning is set there.
        /// No transaction is opened.
        /// </summary>
        public async Task<string> ValidarQuantidadePaletePosicao(int cdEmpresa, int cdFilial, int cdInventario, int cdPosicao, string cdBarraPalete)
        {
            return await this.InventarioBusiness.ValidarQuantidadePaletePosicao(cdEmpresa, cdFilial, cdInventario, cdPosicao, cdBarraPalete);
        }

        /// <summary>
        /// Moves a pallet to a storage position inside its own transaction.
        /// </summary>
        public async Task AtualizarEstocagemPosicao(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, int cdEstocagemPosicao, string cdUsuario)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.AtualizarEstocagemPosicao(cdEmpresa, cdFilial, cdInventario, cdBarraPalete, cdEstocagemPosicao, cdUsuario);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// isFisicoCorreto is forwarded to the business layer to decide how the count is recorded.
        /// </summary>
        public async Task AtualizarContagem(InventarioDetalhe invDet, bool isFisicoCorreto)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.AtualizarContagem(invDet, isFisicoCorreto);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Zero-count update with the same transaction handling as AtualizarContagem.
        /// </summary>
        public async Task AtualizarContagemZero(InventarioDetalhe invDet)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.AtualizarContagemZero(invDet);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Inserts one volume detail inside its own transaction.
        /// </summary>
        public async Task InserirVolume(InventarioDetalhe invDet)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.InserirVolume(invDet);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Lists destination stock locations for the company and branch, with no transaction.
        /// </summary>
        public async Task<List<LocalEstoque>> ListarLocalEstoqueDestino(int cdEmpresa, int cdFilial)
        {
            return await this.InventarioBusiness.ListarLocalEstoqueDestino(cdEmpresa, cdFilial);
        }

        /// <summary>
        /// Both location codes are required here, unlike in InserirPalete.
        /// </summary>
        public async Task AtualizarLocalEstoquePalete(int cdEmpresa, int cdFilial, int cdInventario, string cdBarraPalete, string cdUsuario, int cdLocalEstoque, int cdSublocalEstoque)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                await this.InventarioBusiness.AtualizarLocalEstoquePalete(cdEmpresa, cdFilial, cdInventario, cdBarraPalete, cdUsuario, cdLocalEstoque, cdSublocalEstoque);
                this.UnitOfWork.Commit();
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }

        /// <summary>
        /// Returns whether the user may post gains for this inventory.
        /// </summary>
        public async Task<bool> ValidarPermissaoGanhoPorUsuario(int cdEmpresa, int cdFilial, int cdInventario, string cdUsuario)
        {
            return await this.InventarioBusiness.ValidarPermissaoGanhoPorUsuario(cdEmpresa, cdFilial, cdInventario, cdUsuario);
        }

        /// <summary>
        /// All volumes in the list share one transaction, so an exception rolls back work already
        /// done for earlier volumes in the same call. A Result that reports failure without
        /// throwing is still committed.
        /// </summary>
        public async Task<Result<string>> InserirGanho(List<InventarioDetalhe> volumes, string cdUsuario, int cdPlataforma)
        {
            try
            {
                this.UnitOfWork.BeginTransaction();
                Result<string> retorno = await this.InventarioBusiness.InserirGanho(volumes, cdUsuario, cdPlataforma);
                this.UnitOfWork.Commit();
                return retorno;
            }
            catch (Exception exc)
            {
                this.UnitOfWork.Rollback();
                throw exc;
            }
        }
    }
}
