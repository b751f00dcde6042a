/*
 * Wraps stored procedures and one SQL function of an Oracle database in async methods that read
 * and change pallets, their items, positions and logs. Each method builds a dictionary whose keys
 * must match the procedure's parameter names exactly. It then passes that dictionary to the ORM
 * inherited from BaseRepository inside Task.Run, so the blocking database call runs on a
 * thread-pool thread and any exception it throws reaches the caller at the await. Reads name one
 * or two ref cursors for the ORM to map into entities. Writes call Execute and return nothing.
 * This class keeps no state of its own besides a constant query, so the methods can be called in
 * any order.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using JALBEREX.Core.Domain;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Data
{
    public class PaleteRepository : BaseRepository, IPaleteRepository
    {
        /// <summary>
        /// The ORM and environment go straight to BaseRepository, and every method here reaches the
        /// database through the ORM it exposes.
        /// </summary>
        public PaleteRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env) { }

        /// <summary>
        /// This is query text, not a procedure name: it calls a package function through Oracle's
        /// one-row dual table, and the :p_local and :p_domain binds are filled from dictionary keys
        /// of the same names without the colon.
        /// </summary>
        private const string SQLfunEncontraLocalEstoque = @"select JALBEREX7521.funEncontraLocalEstoque(:p_local, :p_domain) from dual ";

        /// <summary>
        /// Returns the function's single value as a string, with intLocal and strDomain sent
        /// unchanged as the two binds.
        /// </summary>
        public async Task<string> EncontraLocalEstoque(int intLocal, string strDomain)
        {
            return await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>()
                {
                    { "p_local", intLocal },
                    { "p_domain", strDomain }
                };

                // ExecuteScalar fits here because the select yields one column of one row, unlike
                // the cursor-based reads elsewhere in this class.
                return this.ORM.ExecuteScalar<string>(SQLfunEncontraLocalEstoque, paramns);
            });
        }

        /// <summary>
        /// Obtém os paletes incompletos
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="item">Item</param>
        /// <param name="localestoque">Local de Estoque</param>
        /// <param name="cdPalete">Barra do Palete</param>
        /// <returns>Assíncrono Lista de paletes incompletos</returns>
        public async Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa,
                                                                              int cdFilial,
                                                                                    int? item,
                                                                                     int? localestoque,
                                                                                       string cdPalete)
        {
            return await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                // item and localestoque may be null and are stored in the dictionary as null
                // values, while the pallet barcode travels under the short name p_cb.
                paramns.Add("p_cd_item", item);
                paramns.Add("p_cd_local_estoque", localestoque);
                paramns.Add("p_cb", cdPalete);

                string refcursor = "o_cRefCursor";
                // Every row of the o_cRefCursor cursor becomes one PaleteIncompleto in the
                // returned list, so no match gives whatever empty result LoadList produces.
                return this.ORM.LoadList<PaleteIncompleto>("JALBEREX7521.PrcConsultarPaleteIncompleto", paramns, refcursor, true);
            });
        }

        /// <summary>
        /// Reads one pallet, and its stock items, from two cursors of a single procedure call, and
        /// yields null when the header cursor holds no pallet.
        /// </summary>
        public async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool idCarregarVolumes)
        {
            return await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_empresa", cdEmpresa);
                paramns.Add("p_filial", cdFilial);
                paramns.Add("p_cb", cdPalete);
                // The boolean becomes an integer flag for the procedure: true gives 1 and false
                // gives 0.
                paramns.Add("p_carregar_details", idCarregarVolumes ? 1 : 0);

                // Order matters: the first cursor is mapped to Palete and reaches the lambda as p,
                // and the second is mapped to ControleEstoque and reaches it as ce.
                var cursors = new string[] {"o_cRefCursorHeader", "o_cRefCursorDetails"};
                /*** Utilizando o LoadMultiple basta invocar a SP passando o relacionamento do objeto de HEADER para DETAIL, por exemplo o Palete e sua lista de Itens e conforme exemplo abaixo ***/               
                return this.ORM.LoadMultiple<Palete, ControleEstoque, Palete>("JALBEREX7521.PrcSaldoEstoquePalete", paramns, cursors, true,
                                (p, ce) =>
                                {                                                                                        
                                    // Only the first header row receives the details; if the
                                    // header cursor is empty, nothing is attached and the ce rows
                                    // are dropped.
                                    var palete = p.FirstOrDefault();
                                    if (palete != null){
                                        // Every detail row is appended to the first pallet's
                                        // Itens, which must already hold a list for AddRange to be
                                        // called on it.
                                        palete.Itens.AddRange(ce);
                                    }
                                    
                                    // The whole header collection goes back to LoadMultiple, and
                                    // the FirstOrDefault after the call narrows it to the first
                                    // pallet or null.
                                    return p;
                }).FirstOrDefault();
            });
        }

        /// <summary>
        /// Lista paletes por status
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="idStatusPalete">Status do Palete</param>
        /// <returns>Assíncrono Lista de Paletes por Status</returns>
        public async Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null)
        {
            return await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>();

                paramns.Add("p_empresa", cdEmpresa);
                paramns.Add("p_filial", cdFilial);
                paramns.Add("p_status", idStatusPalete);
                // cdPlataforma is optional, so a caller that leaves it out sends a null
                // p_plataforma.
                paramns.Add("p_plataforma", cdPlataforma);

                string refcursor = "o_cRefCursorHeader";
                // Only the header cursor is read, so the Itens of the listed pallets get nothing
                // added here, unlike ObterPalete.
                return this.ORM.LoadList<Palete>("JALBEREX7521.PrcListarPaleteStatus", paramns, refcursor, true);
            });
        }

        /// <summary>
        /// Sends the full pallet state to the status-update procedure, not just IdStatus, so every
        /// field of the entity must hold the value meant to be stored.
        /// </summary>
        public async Task Alterar(Palete palete)
        {
            await Task.Run(() => {
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_empresa", palete.CdEmpresa);
                paramns.Add("p_filial", palete.CdFilial);
                // The barcode comes from Codigo under the key p_palete, while Inserir sends the
                // same value as p_cd_barra_palete.
                paramns.Add("p_palete", palete.Codigo);
                paramns.Add("p_status", palete.IdStatus);
                paramns.Add("p_qt_tara_palete", palete.QtPesoTaraPalete);
                paramns.Add("p_qt_tara_cantoneira", palete.QtPesoTaraCantoneira);
                paramns.Add("p_qt_tara_stretch", palete.QtPesoTaraStretch);
                paramns.Add("p_ds_observacao", palete.DsObservacao);
                paramns.Add("p_id_usuario", palete.CdUsuario);
                paramns.Add("p_nr_temperatura", palete.QtTemperatura);
                paramns.Add("p_ds_lacre", palete.DsLacre);
                paramns.Add("p_cd_estocagem_posicao", palete.CdEstocagemPosicao);
                paramns.Add("p_cd_palete_agrupador", palete.CdBarraPaleteAgrupador);
                paramns.Add("p_cd_motivo_sequestro", palete.CdMotivoSequestro);
                paramns.Add("p_cd_rfid", palete.NrRFID);
                paramns.Add("p_nr_massada", palete.NrMassada);
                paramns.Add("p_id_tmp_padrao", palete.IdTemperaturaForaPadrao);
                paramns.Add("p_id_stretch", palete.IdStretch);
                paramns.Add("p_id_remonte", palete.IdRemonte);
                paramns.Add("p_cd_barra_terceiro", palete.CdBarraTerceiro);

                this.ORM.Execute("JALBEREX7521.PrcAtualizaStatusPalete", paramns);
            });
        }

        /// <summary>
        /// Insere um palete
        /// </summary>
        /// <param name="palete">Dados do Palete</param>
        /// <returns>Assíncrono</returns>
        public async Task Inserir(Palete palete)
        {
            await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", palete.CdEmpresa);
                paramns.Add("p_cd_filial", palete.CdFilial);
                paramns.Add("p_cd_barra_palete", palete.Codigo);
                paramns.Add("p_cd_item", palete.CdItem);
                paramns.Add("p_cd_local_estoque", palete.CdLocalEstoque);
                paramns.Add("p_cd_sublocal_estoque", palete.CdSubLocalEstoque);
                // The status value IdStatus is sent under the name p_id_situacao_palete, not
                // p_status as in Alterar.
                paramns.Add("p_id_situacao_palete", palete.IdStatus);
                paramns.Add("p_qt_tara_palete", palete.QtPesoTaraPalete);
                paramns.Add("p_qt_tara_cantoneira", palete.QtPesoTaraCantoneira);
                paramns.Add("p_qt_tara_stretch", palete.QtPesoTaraStretch);
                paramns.Add("p_ds_observacao", palete.DsObservacao);
                paramns.Add("p_id_usuario", palete.CdUsuario);
                paramns.Add("p_cd_palete_agrupador", palete.CdBarraPaleteAgrupador);

                this.ORM.Execute("JALBEREX7521.PrcInserirPalete", paramns);
            });
        }

        /// <summary>
        /// Exclui o palete de paletização da Ordem de Produção
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarraPalete">Barra de palete</param>
        /// <returns>Task</returns>
        public async Task ExcluirPaletizacaoOrdemProducao(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete }
                };

                // This three-argument overload works by pallet barcode alone through
                // PrcDeletarPaletizacaoOP.
                this.ORM.Execute("JALBEREX7521.PrcDeletarPaletizacaoOP", paramns);
            });
        }

        /// <summary>
        /// Exclui os volumes do palete de paletização da Ordem de Produção
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarraPalete">Barra de palete</param>
        /// <param name="qtVolumes">Quantidade de Volumes</param>
        /// <returns></returns>
        public async Task ExcluirPaletizacaoOrdemProducao(int cdEmpresa, int cdFilial, string cdBarraPalete, int qtVolumes)
        {
            await Task.Run(() =>
            {
                // Overload resolution picks this form when a qtVolumes count is passed; the count
                // goes as p_qt_pecas_volume to a different procedure than the three-argument form
                // uses.
                var paramns = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial", cdFilial },
                    { "p_cd_barra_palete", cdBarraPalete },
                    { "p_qt_pecas_volume",  qtVolumes },
                };

                this.ORM.Execute("JALBEREX7521.PrcDeletarVolumesPaletizacaoOP", paramns);
            });
        }

        /// <summary>
        /// idTransferencia is a required int, and the user goes as p_cd_usuario rather than the
        /// p_id_usuario key that Alterar and AtualizaObservacao use.
        /// </summary>
        public async Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete,
                                                    int? cdLocalEstocagem, int? cdPosicao, int? cdMotivo,
                                                        int idTransferencia, string cdUsuario)
        {
            // This calls package JALBEREX7523, not JALBEREX7521 like most of this file. cdLocalEstocagem,
            // cdPosicao and cdMotivo may be null and are sent as null.
            await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial",  cdFilial },
                    { "p_cd_barra_palete",  cdBarraPalete },
                    { "p_local_estocagem",  cdLocalEstocagem },
                    { "p_cd_estocagem_posicao",  cdPosicao },
                    { "p_cd_motivo",  cdMotivo },
                    { "p_id_transferencia",  idTransferencia },
                    { "p_cd_usuario",  cdUsuario }
                };

                this.ORM.Execute("JALBEREX7523.PrcAtualizaPosFisicaPalete", paramns);
            });
        }

        public async Task AtualizaObservacao(int cdEmpresa, int cdFilial, string cdBarraPalete,
                                                 string dsObservacao, string cdUsuario)
        {
            await Task.Run(() =>
            {
                // Sends only the observation text with the pallet key and user, instead of the
                // full pallet state that Alterar sends.
                var paramns = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial",  cdFilial },
                    { "p_cd_barra_palete",  cdBarraPalete },
                    { "p_ds_observacao",  dsObservacao },
                    { "p_id_usuario",  cdUsuario },
                };

                this.ORM.Execute("JALBEREX7521.PrcAtualizaObservacaoPalete", paramns);
            });
        }

        /// <summary>
        /// Uses package JALBEREX7523 like AtualizarPosicaoFisica, but here the position is a
        /// non-nullable int, so a position value is always sent.
        /// </summary>
        public async Task AgruparPaletePosicao(int cdEmpresa, int cdFilial, string cdBarraPalete,
                                                 int cdPosicao, string cdUsuario)
        {
            await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", cdEmpresa },
                    { "p_cd_filial",  cdFilial },
                    { "p_cd_barra_palete",  cdBarraPalete },
                    { "p_cd_estocagem_posicao", cdPosicao },
                    { "p_cd_usuario",  cdUsuario },
                };

                this.ORM.Execute("JALBEREX7523.PrcAgruparPaletePosicao", paramns);
            });
        }
        
        public async Task InserirLogTransferenciaPalete(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdItem, 
                                                            string cdBarraVolume, string cdUsuario, string cdBarraPaleteOrigem,
                                                            string cdBarraPaleteDestino, int qtPecasVolume)
        {
            await Task.Run(() =>
            {
                // All nine arguments go through unchanged, including dtProducao as a DateTime
                // value and qtPecasVolume as the piece count of the moved volume.
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                paramns.Add("p_dt_producao", dtProducao);
                paramns.Add("p_cd_item", cdItem);
                paramns.Add("p_cd_barra_volume", cdBarraVolume);
                paramns.Add("p_cd_usuario", cdUsuario);
                paramns.Add("p_cd_palete_origem", cdBarraPaleteOrigem);
                paramns.Add("p_cd_palete_destino", cdBarraPaleteDestino);
                paramns.Add("p_qt_pecas_volume", qtPecasVolume);

                this.ORM.Execute("JALBEREX7521.PrcInsereLogTransPalete", paramns);
            });
        }

        /// <summary>
        /// This uses package JALBEREX7527. The user goes out as p_id_usuario.
        /// </summary>
        public async Task TransferirPaleteSubitemRecebimento(int cdEmpresa, int cdFilial, int cdOrdemCgt, int cdItemOrdemCgt, 
                                                                string cdBarraPaleteOrigem, string cdBarraPaleteDestino, string cdUsuario)
        {
            await Task.Run(() =>
            {
                // cdOrdemCgt and cdItemOrdemCgt go together with both pallet barcodes, and no
                // argument is checked before the call.
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                paramns.Add("p_cd_ordem_cgt", cdOrdemCgt);
                paramns.Add("p_cd_item_ordem_cgt", cdItemOrdemCgt);
                paramns.Add("p_cd_palete_origem", cdBarraPaleteOrigem);
                paramns.Add("p_cd_palete_destino", cdBarraPaleteDestino);
                paramns.Add("p_id_usuario", cdUsuario);

                this.ORM.Execute("JALBEREX7527.PrcTransfPaleteRcbSubitem", paramns);
            });
        }

        /// <summary>
        /// Obtém o palete agrupador
        /// </summary>
        /// <param name="cdEmpresa">Empresa</param>
        /// <param name="cdFilial">Filial</param>
        /// <param name="cdBarra">Barra do Palete</param>
        /// <returns>Assíncrono Palete agrupador</returns>
        public async Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa,
                                                                              int cdFilial,
                                                                                string cdBarra)
        {
            return await Task.Run(() =>
            {
                var paramns = new Dictionary<string, object>();
                paramns.Add("p_cd_empresa", cdEmpresa);
                paramns.Add("p_cd_filial", cdFilial);
                // The barcode key is p_cd_barra here, not the p_cd_barra_palete used by other
                // procedures, and a single PaleteAgrupador is mapped from o_cRefCursor.
                paramns.Add("p_cd_barra", cdBarra);

                string cursor = "o_cRefCursor";
                return this.ORM.Load<PaleteAgrupador>("JALBEREX7521.PrcConsultarPaleteAgrupador", paramns, cursor, true);
            });
        }

        public async Task PaletizarCaixa(int cdEmpresa, int cdFilial, string cdBarraPalete, 
                                            string cdBarraVolume, int idStatusVolume)
        {
            await Task.Run(() =>
            {
                // The volume barcode goes as p_caixa and its status as p_status, following the
                // short key style also used by ObterPalete and Alterar.
                var paramns = new Dictionary<string, object>()
                {
                    { "p_empresa", cdEmpresa },
                    { "p_filial", cdFilial },
                    { "p_palete", cdBarraPalete },
                    { "p_caixa", cdBarraVolume },
                    { "p_status", idStatusVolume }
                };

                this.ORM.Execute("JALBEREX7521.PrcPaletizaCaixa", paramns);
            });
        }

        /// <summary>
        /// Grava o log dos reimpressão do ControleEstoque
        /// </summary>
        /// <param name="CB">Controle de estoque do volume</param>
        /// <param name="usuario">usuario </param>
        /// <param name="motivoReimpressao">Motivo da Reimpressão</param>
        /// <param name="programa">Digitação manual ou via coletor</param>
        /// <returns></returns>
        public async Task GravarLogReimpressaoCB(ControleEstoque CB, string usuario, int? motivoReimpressao, string programa)
        {
            await Task.Run(() =>
            {
                // Only company, branch and volume barcode are read from CB, so CB must not be
                // null; a null would throw inside Task.Run and reach the caller at the await.
                // motivoReimpressao may be null.
                var paramns = new Dictionary<string, object>()
                {
                    { "p_cd_empresa", CB.CdEmpresa },
                    { "p_cd_filial", CB.CdFilial },
                    { "p_cd_barra_volume", CB.CdBarraVolume },
                    { "p_cd_usuario", usuario },
                    { "p_cd_motivo", motivoReimpressao },
                    { "p_cd_programa", programa }
                };

                // This procedure lives in JALBEREX7519 and follows a different naming style. Keep the
                // name exactly as written.
                this.ORM.Execute("JALBEREX7519.PRC_GRAVA_LOG_REIMPRESSAO_CB", paramns);
            });
        }

    }
}
