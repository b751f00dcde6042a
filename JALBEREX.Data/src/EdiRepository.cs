/*
 * Exchanges records with the JALBEREX7090 package through the ORM, and groups several result sets
 * into Edi objects. The query methods read several out cursors at once and attach each child row
 * to its parent Edi by matching key fields. Inserir first fills in a missing order code from
 * Consultar, then inserts the header. It reads the generated CdEdi from an output parameter and
 * inserts one detail row per Estoque entry using that id. Excluir, Processar and
 * InserirInconsistencia each make one procedure call keyed by the order, invoice and series codes.
 */
using JALBEREX.Common;
using JALBEREX.Common.ORM;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Data
{
    /// <summary>
    /// EDI Repository
    /// </summary>
    public class EdiRepository : BaseRepository, IEdiRepository
    {
        public EdiRepository(IORM orm, JALBEREXEnvironment env) : base(orm, env)
        {
        }

        /// <summary>
        /// Loads the headers plus their stock, item and reason rows in one call, then links the
        /// rows to each header in memory.
        /// </summary>
        public async Task<List<Edi>> ConsultarRemessaArm(Edi edi)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_usuario", edi.CdUsuario },
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga },
                    { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                    { "p_cd_serie", edi.CdSerie }
                };
                // The cursor names are listed in the same order as LoadMultiple's type arguments
                // and the lambda's list parameters: note, stock, item, reason.
                string[] nomeCursorRetorno = new string[] { "o_rcNota", "o_rcEstoque", "o_rcItem", "o_rcMotivo" };
                return this.ORM.LoadMultiple<Edi, EdiEstoque, EdiItem, EdiMotivoQualidade, Edi>("JALBEREX7090.EDI_ArmEtq_Consultar", parametrosEntrada, nomeCursorRetorno, true,
                    (List<Edi> LstEdi, List<EdiEstoque> etq, List<EdiItem> item, List<EdiMotivoQualidade> motivo) =>
                    {
                        foreach (Edi objEdi in LstEdi)
                        {
                            // Null entries are skipped but kept in the returned list.
                            if (objEdi != null)
                            {
                                // A stock row belongs to a header only when all four keys match:
                                // CGT order, load order, invoice and series.
                                objEdi.Estoque.AddRange(etq.FindAll(x => x.CdOrdemCgt == objEdi.CdOrdemCgt &&
                                    x.CdOrdemCarga == objEdi.CdOrdemCarga && x.CdNotaFiscal == objEdi.CdNotaFiscal && x.CdSerie == objEdi.CdSerie));

                                // Items are matched through the stock just attached, so Estoque
                                // must be filled first. For example, stock with CdItem 10 and 20
                                // pulls in items whose Codigo is 10 or 20, and an item with Codigo
                                // 30 is attached to no header.
                                objEdi.Itens.AddRange(item.FindAll(x => objEdi.Estoque.Any(y => y.CdItem == x.Codigo)));

                                // A reason row is attached if its CdMotivo equals either the
                                // directional or the segregation reason of any stock row already
                                // attached to this header.
                                objEdi.Segregracao.AddRange(motivo.FindAll(x => objEdi.Estoque.Any(y => y.CdMotivoDirecional == x.CdMotivo ||
                                    y.CdMotivoSegregacao == x.CdMotivo)));
                            }
                        }
                        return LstEdi;
                    });
            });
        }

        /// <summary>
        /// Loads headers and their forecast rows from two cursors and attaches the forecasts by
        /// key.
        /// </summary>
        public async Task<List<Edi>> ConsultarOrdemRetornoArm(Edi edi)
        {
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_usuario", edi.CdUsuario },
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga }
                };
                string[] nomeCursorRetorno = new string[] { "o_rcNota", "o_rcPrevisao" };
                return this.ORM.LoadMultiple<Edi, EdiPrevisaoOrdem, Edi>("JALBEREX7090.EDI_OrdRet_Consultar", parametrosEntrada, nomeCursorRetorno, true,
                    (List<Edi> LstEdi, List<EdiPrevisaoOrdem> prev) =>
                    {
                        foreach (Edi objEdi in LstEdi)
                        {
                            if (objEdi != null)
                            {
                                // The match uses load order, invoice and series only; the CGT
                                // order is not compared here.
                                objEdi.PrevisaoOrdem.AddRange(prev.FindAll(x => x.CdOrdemCarga == objEdi.CdOrdemCarga && x.CdNotaFiscal == objEdi.CdNotaFiscal &&
                                    x.CdSerie == objEdi.CdSerie));
                            }
                        }
                        return LstEdi;
                    });
            });
        }

        /// <summary>
        /// Queries Edi records by the four key fields through EDI_Api_Consultar, mapping the
        /// "o_rcEdi" cursor to a list; Inserir also calls this to complete a partial order.
        /// </summary>
        public async Task<List<Edi>> Consultar(Edi edi)
        {
            return await Task.Run(() =>
            {
                //Parametros da Consulta.
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga },
                    { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                    { "p_cd_serie", edi.CdSerie }
                };
                string nomeCursorRetorno = "o_rcEdi";
                return this.ORM.LoadList<Edi>("JALBEREX7090.EDI_Api_Consultar", parametrosEntrada, nomeCursorRetorno, true);
            });
        }

        public async Task<Edi> Inserir(Edi edi)
        {
            // True when exactly one of the two order codes is null. For example, CdOrdemCgt null
            // with CdOrdemCarga 500 triggers the lookup, while both set or both null skip it.
            if ((edi.CdOrdemCgt == null && edi.CdOrdemCarga != null) || (edi.CdOrdemCgt != null && edi.CdOrdemCarga == null))
            {
                // Among the existing records for these keys, the one with the highest CdEdi is
                // taken. If results have CdEdi 7 and 9, record 9's order codes are copied.
                Edi ordem = (await Consultar(edi)).OrderByDescending(x => x.CdEdi).FirstOrDefault();
                // When the lookup finds nothing, the codes stay as the caller gave them, with one
                // still null.
                if (ordem != null)
                {
                    edi.CdOrdemCgt = ordem.CdOrdemCgt;
                    edi.CdOrdemCarga = ordem.CdOrdemCarga;
                }
            }
            return await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga},
                    { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                    { "p_cd_serie", edi.CdSerie },
                    { "p_id_tipo_interface", edi.IdTipoInterface },
                    { "p_nr_cnpj_emissor", edi.NrCnpjEmissor },
                    { "p_nr_cnpj_fornecedor", edi.NrCnpjFornecedor },
                    { "p_cd_usuario", edi.CdUsuario }
                };
                // The output dictionary starts with p_cd_edi set to null, and the ORM fills it
                // from the procedure's out parameter.
                var parametrosRetorno = new Dictionary<string, object> { { "p_cd_edi", null } };
                this.ORM.Execute("JALBEREX7090.EDI_Api_Inserir", parametrosEntrada, parametrosRetorno, CommandType.StoredProcedure);
                // Convert.ToInt32 turns a null entry into 0, so a missing id would give every
                // detail row below CdEdi 0.
                edi.CdEdi = Convert.ToInt32(parametrosRetorno["p_cd_edi"]);

                // The header must be inserted before the details, because each detail call carries
                // the CdEdi just obtained; an empty Estoque inserts the header alone.
                foreach (var etq in edi.Estoque)
                {
                    parametrosEntrada = new Dictionary<string, object>
                    {
                        { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                        { "p_cd_ordem_carga", edi.CdOrdemCarga},
                        { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                        { "p_cd_serie", edi.CdSerie },
                        { "p_cd_edi", edi.CdEdi },
                        { "p_nr_item_ordem_carga", etq.NrItemOrdemCarga },
                        { "p_cd_item", etq.CdItem },
                        { "p_cd_barra_palete", etq.NrPalete },
                        { "p_cd_barra_volume", etq.NrCaixa },
                        { "p_dt_fabricacao", etq.DtFabricacao },
                        { "p_dt_validade", etq.DtValidade },
                        { "p_qt_pecas_volume", etq.QtCaixas },
                        { "p_qt_peso_liquido", etq.QtPesoLiquido },
                        { "p_qt_peso_bruto", etq.QtPesoBruto },
                        { "p_cd_nota_referencia", etq.CdNotaReferencia },
                        { "p_cd_serie_referencia", etq.CdSerieReferencia },
                        { "p_nr_certificado_inspecao", etq.NrSifProdutor },
                        { "p_cd_mtv_blq_cgt", etq.CdMotivoSegregacao },
                        { "p_cd_rdc_blq_cgt", etq.CdMotivoDirecional },
                        { "p_nr_lote_interno", etq.NrLoteInterno },
                        { "p_nr_csn", etq.NrCsn }
                    };
                    this.ORM.Execute("JALBEREX7090.EDI_Api_InserirDetalhe", parametrosEntrada);
                }

                // Returns the same instance the caller passed in, now holding the new CdEdi and
                // any order codes filled in above.
                return edi;
            });
        }

        /// <summary>
        /// Deletes through EDI_Api_Excluir using the four keys plus CdEdi; no result is read.
        /// </summary>
        public async Task Excluir(Edi edi)
        {
            await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga },
                    { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                    { "p_cd_serie", edi.CdSerie },
                    { "p_cd_edi", edi.CdEdi }
                };
                this.ORM.Execute("JALBEREX7090.EDI_Api_Excluir", parametrosEntrada);
            });
        }

        /// <summary>
        /// Calls EDI_Api_Processar for one record, identified by the keys and CdEdi, and sends the
        /// user code along.
        /// </summary>
        public async Task Processar(Edi edi)
        {
            await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga },
                    { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                    { "p_cd_serie", edi.CdSerie },
                    { "p_cd_edi", edi.CdEdi },
                    { "p_cd_usuario", edi.CdUsuario }
                };
                this.ORM.Execute("JALBEREX7090.EDI_Api_Processar", parametrosEntrada);
            });
        }

        /// <summary>
        /// Records a message against the keys and interface type; it sends no CdEdi, so it can be
        /// called before Inserir has produced one.
        /// </summary>
        public async Task InserirInconsistencia(Edi edi)
        {
            await Task.Run(() =>
            {
                var parametrosEntrada = new Dictionary<string, object>
                {
                    { "p_cd_ordem_cgt", edi.CdOrdemCgt },
                    { "p_cd_ordem_carga", edi.CdOrdemCarga },
                    { "p_cd_nota_fiscal", edi.CdNotaFiscal },
                    { "p_cd_serie", edi.CdSerie },
                    { "p_id_tipo_interface", edi.IdTipoInterface },
                    { "p_ds_mensagem", edi.DsMensagem },
                    { "p_cd_usuario", edi.CdUsuario }
                };
                this.ORM.Execute("JALBEREX7090.EDI_Api_InserirInconsistencia", parametrosEntrada);
            });
        }
    }
}
