/*
 * Reads stock data for a company and branch, checks two stock values through scalar SQL functions,
 * and starts a stock recovery between branches. Procedures that return a cursor go through
 * ORM.Load or ORM.LoadList. The two scalar checks run fixed SELECT ... FROM dual statements, whose
 * :name placeholders are filled from the dictionary keys. The recovery uses ORM.Execute and reads
 * no result. Every method wraps its synchronous ORM call in Task.Run, so the work runs on a
 * thread-pool thread and any exception the ORM throws reaches the caller on await.
 */
using JALBEREX.Core.RepositoryContract;
using JALBEREX.Core.Domain.Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common.ORM;
using JALBEREX.Common;

namespace JALBEREX.Data
{
    public class EstoqueRepository : BaseRepository, IEstoqueRepository
    {
        /// <summary>
        /// The bind names :p_cd_empresa and :p_cd_filial must match the keys added in
        /// VerificarEstoqueUnificado. Renaming one side only leaves a placeholder without a value.
        /// </summary>
        const string SQLFunEstoqueUnificado = "select JALBEREX7522.FunValidarEstoqueUnificado(:p_cd_empresa, :p_cd_filial) from dual ";
        /// <summary>
        /// Filled by RetornaLocalEtqBloqCaixa, which adds the box barcode under p_cd_barra_volume
        /// to match the third placeholder.
        /// </summary>
        const string SQLFunRetornaLocalEtqBloqCaixa = "select JALBEREX7520.FunRetornaLocalEtqBloqCaixa(:p_cd_empresa ,:p_cd_filial ,:p_cd_barra_volume) from dual ";

        public EstoqueRepository(JALBEREX.Common.IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        /// <summary>
        /// Fetches one stock-control row for barcode cdCaixa, sent as p_cb, within the given
        /// company and branch.
        /// </summary>
        public async Task<ControleEstoque> ObterEstoqueCaixa(int cdEmpresa, int cdFilial, string cdCaixa)
        {
            return await Task.Run(() => {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_empresa", cdEmpresa);
                param.Add("p_filial", cdFilial);
                param.Add("p_cb", cdCaixa);

                const string refCursor = "o_cRefCursor";
                ControleEstoque obj = this.ORM.Load<ControleEstoque>(
                    "JALBEREX7521.PrcRetornaControleEstoqueCB", param, refCursor);

                return obj;
            });
        }

        /// <summary>
        /// Same keys and shape as ObterEstoqueCaixa, but uses the origin company and branch and
        /// calls the PrcRetControleEstCBMatriz procedure.
        /// </summary>
        public async Task<ControleEstoque> ObterEstoqueCaixaMatriz(int cdEmpresaOrg, int cdFilialOrg, string cdBarraVolume)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_empresa", cdEmpresaOrg);
                param.Add("p_filial", cdFilialOrg);
                param.Add("p_cb", cdBarraVolume);

                const string refCursor = "o_cRefCursor";
                ControleEstoque obj = this.ORM.Load<ControleEstoque>(
                    "JALBEREX7521.PrcRetControleEstCBMatriz", param, refCursor);

                return obj;
            });
        }

        /// <summary>
        /// Returns the rows the procedure lists for item cdItem. The item code is sent under
        /// p_codigo, not p_item.
        /// </summary>
        public async Task<List<ControleEstoque>> ListarEstoqueVolume(int cdEmpresa, int cdFilial, int cdItem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("p_empresa", cdEmpresa);
                param.Add("p_filial", cdFilial);
                param.Add("p_codigo", cdItem);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<ControleEstoque>(
                    "JALBEREX7521.PrcListarControleEstoqueVL", param, refCursor);
            });
        }

        public async Task<List<LocalEstoque>> ListarLocalEstoque(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<LocalEstoque>(
                    "JALBEREX7522.PrcListaLocalEstoque", parameters, refCursor);
            });
        }

        /// <summary>
        /// Only company, branch, stock location, item and production order come from the caller.
        /// Every other filter is sent as a fixed value, so this list cannot be narrowed by date,
        /// barcode, shift or group from here. The nullable CdItem and CdOrdem are passed through
        /// unchanged.
        /// </summary>
        public async Task<List<ControleEstoque>> ListarEstoqueConsolidado(int CdEmpresa, int CdFilial, int? CdItem, int X, int? CdOrdem, int CdLocalEstoque)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_empresa", CdEmpresa);
                parameters.Add("p_filial", CdFilial);
                parameters.Add("P_CD_LOCAL_ESTOQUE", CdLocalEstoque);
                parameters.Add("p_item", CdItem);
                // The pallet filter is the string "0", not a number or null. The shift filter
                // below is the number 0.
                parameters.Add("p_palete", "0");
                parameters.Add("P_DT_PRODUCAO_INICIO", null);
                parameters.Add("P_DT_PRODUCAO_FIM", null);
                parameters.Add("P_CD_TURNO", 0);
                parameters.Add("P_CD_ORDEM_PRODUCAO", CdOrdem);
                parameters.Add("P_CD_BARRA_VOLUME", null);
                parameters.Add("P_ID_CONTROLE_CB", null);
                parameters.Add("P_DT_ABATE_INICIO", null);
                parameters.Add("P_DT_ABATE_FIM", null);
                parameters.Add("P_CD_GRUPO", null);
                parameters.Add("P_CD_SUB_GRUPO", null);

                const string refCursor = "o_cRefCursor";

                return this.ORM.LoadList<ControleEstoque>(
                    "JALBEREX7521.PrcListaItemDisponivelEstoque", parameters, refCursor);
            });
        }

        /// <summary>
        /// Every optional filter is forwarded exactly as received, nulls included. The procedure
        /// lives in a different package from the other stock lists.
        /// </summary>
        public async Task<List<ControleEstoque>> ListarEstoqueDisponivelOrdemProducao(int cdEmpresa, int cdFilial, int? cdLocalEstoque, int? cdItem, string cdBarraPalete, string cdBarraVolume, DateTime? dtProducaoInicio, DateTime? dtProducaoFim, int? cdOrdemProducao, int? cdDeposito)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_local_estoque", cdLocalEstoque);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_barra_palete", cdBarraPalete);
                parameters.Add("p_cd_barra_volume", cdBarraVolume);
                parameters.Add("p_dt_producao_inicio", dtProducaoInicio);
                parameters.Add("p_dt_producao_fim", dtProducaoFim);
                parameters.Add("p_cd_ordem_producao", cdOrdemProducao);
                // cdDeposito is bound to p_cd_estocagem_posicao. Whatever the caller passes as the
                // deposit is what the procedure receives as the storage position.
                parameters.Add("p_cd_estocagem_posicao", cdDeposito);

                const string refCursor = "o_cRefCursor";

                return this.ORM.LoadList<ControleEstoque>(
                    "JALBEREX0014.PrcSaldoDisponivelEstoque", parameters, refCursor);
            });
        }

        public async Task<bool> VerificarEstoqueUnificado(int cdEmpresa, int cdFilial)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);

                // The function result is read as an int and compared with zero. For example, 1
                // gives true, while 0 or any negative value gives false.
                return this.ORM.ExecuteScalar<int>(SQLFunEstoqueUnificado, parameters) > 0;
            });
        }

        public async Task<int> RetornaLocalEtqBloqCaixa(int cdEmpresa, int cdFilial, string cbCaixa)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_barra_volume", cbCaixa);

                // The int is returned exactly as read, with no range check; the caller decides
                // what each value means.
                return this.ORM.ExecuteScalar<int>(SQLFunRetornaLocalEtqBloqCaixa, parameters);
            });
        }

        /// <summary>
        /// Sends the origin and destination company and branch plus the barcode to the procedure
        /// and returns nothing. Completion of the awaited task is the only signal back.
        /// </summary>
        public async Task RecuperarEstoqueMatriz(int cdEmpresaOrigem, int cdFilialOrigem, string cdBarra, int cdEmpresaDestino, int cdFilialDestino)
        {
            await Task.Run(() =>
            {
                var param = new Dictionary<string, object>() {
                    { "p_cd_empresa_org", cdEmpresaOrigem },
                    { "p_cd_filial_org", cdFilialOrigem },
                    { "p_cd_empresa_dst", cdEmpresaDestino },
                    { "p_cd_filial_dst", cdFilialDestino },
                    { "p_cd_barra", cdBarra }
                };

                ORM.Execute("JALBEREX5000.RECUPERAR_ESTOQUE_MATRIZ", param);
            });
        }

        /// <summary>
        /// The storage location is required. Street, box and position are nullable and are
        /// forwarded exactly as given.
        /// </summary>
        public async Task<List<EstoquePosicao>> ConsultarEstoquePosicao(int cdEmpresa, int cdFilial, int localEstocagem, int? rua, int? box, int? posicao)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_local_estocagem", localEstocagem);
                parameters.Add("p_cd_estocagem_rua", rua);
                parameters.Add("p_cd_estocagem_box", box);
                parameters.Add("p_cd_estocagem_posicao", posicao);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<EstoquePosicao>(
                    "JALBEREX7521.PrcConsultarEstoquePosicao", parameters, refCursor);
            });
        }

        /// <summary>
        /// Both item and storage location are nullable here and are forwarded unchanged.
        /// </summary>
        public async Task<List<EstoquePosicao>> ConsultarPosicaoItem(int cdEmpresa, int cdFilial, int? cdItem, int? localEstocagem)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                parameters.Add("p_cd_empresa", cdEmpresa);
                parameters.Add("p_cd_filial", cdFilial);
                parameters.Add("p_cd_item", cdItem);
                parameters.Add("p_cd_local_estocagem", localEstocagem);

                const string refCursor = "o_cRefCursor";
                return this.ORM.LoadList<EstoquePosicao>(
                    "JALBEREX7521.PrcConsultarPosicaoItem", parameters, refCursor);
            });
        }
    }
}
