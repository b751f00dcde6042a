using System;
using System.Threading.Tasks;
using System.Collections.Generic;

using JALBEREX.Core.Domain;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    /// <summary>
    /// Dynamic pallet access. Each method wraps one synchronous ORM call in Task.Run, so the call
    /// runs on a thread-pool thread and any exception it throws surfaces only when the returned
    /// task is awaited.
    /// </summary>
    public class PaleteDinamicoRepository : BaseRepository, IPaleteDinamicoRepository
    {
        public PaleteDinamicoRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        #region "Consultas"
        /// <summary>
        /// Consulta assíncrona da classe PaleteDinamico
        /// </summary>
        /// <param name="cdEmpresa"></param>
        /// <param name="cdFilial"></param>
        /// <param name="cdBarra"></param>
        /// <param name="cdPlataforma"></param>
        /// <returns></returns>
        public async Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma)
        {
            return await Task.Run(() =>
            {
                // Keys are the procedure's parameter names. Dictionary.Add throws
                // ArgumentException on a repeated key, so each name may appear only once.
                Dictionary<string, object> paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                paramns.Add("p_cb_palete", cdBarra);
                paramns.Add("p_cd_plataforma", cdPlataforma);

                // This names the output cursor the row is read from. Its spelling differs between
                // methods in this file, so copy it from the procedure being called rather than
                // from a neighbouring method.
                string cursor = "o_cRefCursor";
                return this.ORM.Load<PaleteDinamico>("JALBEREX7521.PrcConsultaPaletizacaoDinamica", paramns, cursor, true);
            });
        }

        /// <summary>
        /// Queries PrcConsultaPaleteAberto by platform, item and net weight. The weight stays a
        /// decimal and is not rounded before it is sent.
        /// </summary>
        public async Task<PaleteDinamico> ObterPaleteAbertoPorItem(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, decimal qtPesoLiquido)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                paramns.Add("p_cd_plataforma", cdPlataforma);
                paramns.Add("p_cd_item", cdItem);
                paramns.Add("p_qt_peso_liquido", qtPesoLiquido);

                // This cursor name has an underscore, unlike the one in Obter just above.
                string cursor = "o_cRef_Cursor";
                return this.ORM.Load<PaleteDinamico>("JALBEREX7521.PrcConsultaPaleteAberto", paramns, cursor, true);
            });
        }

        /// <summary>
        /// Consulta assíncrona da lista de PaleteDinamico
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdPlataforma">Código da plataforma</param>
        /// <returns>Uma Task assíncrona com a lista de paletes dinâmicos encontrados</returns>
        public async Task<List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await Task.Run(() =>
            {
                Dictionary<string, object> paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                paramns.Add("p_cd_plataforma", cdPlataforma);

                string cursor = "o_cref_cursor";
                return this.ORM.LoadList<PaleteDinamico>("JALBEREX7521.PrcListaPaletizacaoDinamica", paramns, cursor, true);
            });
        }
        #endregion

        #region "Modificação de dados"
        /// <summary>
        /// Insere um novo registro de palete dinâmico
        /// </summary>
        /// <param name="palete">Novo palete a ser inserido</param>
        /// <returns>Task assíncrona</returns>
        public async Task Criar(PaleteDinamico palete)
        {
            // CdUsuario is sent under p_id_usuario. It is the only user field this insert passes.
            await Task.Run(() =>
            {
                Dictionary<string, object> paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", palete.CdEmpresa);
                paramns.Add("p_cd_filial", palete.CdFilial);
                paramns.Add("p_cd_barra_palete", palete.CdBarraPalete);
                paramns.Add("p_cd_item", palete.CdItem);
                paramns.Add("p_cd_plataforma", palete.CdPlataforma);
                paramns.Add("p_id_usuario", palete.CdUsuario);

                this.ORM.Execute("JALBEREX7521.PrcInserePaletetizacaoDinamica", paramns);
            });
        }

        /// <summary>
        /// Exclui um registro de palete dinâmico
        /// </summary>
        /// <param name="palete">Palete a ser excluído</param>
        /// <returns>Task assíncrona</returns>
        public async Task Excluir(PaleteDinamico palete)
        {
            // Only the pallet barcode is sent. The other fields of palete are ignored here.
            await Task.Run(() =>
            {
                Dictionary<string, object> paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_barra_palete", palete.CdBarraPalete);

                this.ORM.Execute("JALBEREX7521.PrcExcluiPaleteDinamico", paramns);
            });
        }

        /// <summary>
        /// Transfere o palete dinâmico selecionado para outra plataforma
        /// </summary>
        /// <param name="cdEmpresa">Código da empresa</param>
        /// <param name="cdFilial">Código da filial</param>
        /// <param name="cdPlataformaOrigem">Código da plataforma de origem</param>
        /// <param name="cdPlataformaDestino">Código da plataforma de destino</param>
        /// <param name="cdBarraPalete">Código da barra do palete</param>
        /// <returns></returns>
        public async Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem,
                                                 int cdPlataformaDestino, string cdBarraPalete)
        {
            // Origin and destination go out as separate parameters. Nothing here checks that they
            // differ or that the pallet is on the origin platform.
            await Task.Run(() =>
            {
                Dictionary<string, object> paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                paramns.Add("p_cd_plataforma_o", cdPlataformaOrigem);
                paramns.Add("p_cd_plataforma_d", cdPlataformaDestino);
                paramns.Add("p_cd_barra_palete", cdBarraPalete);

                this.ORM.Execute("JALBEREX7521.PrcTransferenciaPlataforma", paramns);
            });
        }
        #endregion
    }
}
