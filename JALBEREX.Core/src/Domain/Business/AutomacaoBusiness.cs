/*
 * Takes pallets reported by an automation line, stores their boxes as pending temporary records,
 * writes print-control files and turns the pending boxes into a closed pallet. FecharPalete writes
 * rows with situation 2, and ProduzirPaletizar reads exactly those rows and sets them to 3 when it
 * finishes. ImprimirPalete works out a pallet barcode and a platform, then drops a text file into
 * the package directory. GerarLog records each step against the pallet number and swallows its own
 * failures.
 */
using Newtonsoft.Json;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public class AutomacaoBusiness : BaseBusiness, IAutomacaoBusiness
    {
        private readonly ICodigoBarraBusiness CdBarraBL;
        private readonly IEstoqueBusiness EstoqueBL;
        private readonly IImpressaoBusiness ImpressaoBL;
        private readonly IItemBusiness ItemBL;
        private readonly ILogBusiness LogBL;
        private readonly IPaleteBusiness PaleteBL;
        private readonly IProducaoBusiness ProducaoBL;
        private readonly IPaleteTemporarioBusiness PaleteTmpBL;
        private readonly IEquipamentoBusiness EquipamentoBL;

        public AutomacaoBusiness(ICodigoBarraBusiness cdBarraBL,
                                IEstoqueBusiness estoqueBL,
                                IImpressaoBusiness impressaoBL,
                                IItemBusiness itemBL,
                                ILogBusiness logBL,
                                IPaleteBusiness paleteBL,
                                IProducaoBusiness producaoBL,
                                IPaleteTemporarioBusiness paleteTmpBL,
                                IEquipamentoBusiness equipamentoBL)
        {
            CdBarraBL = cdBarraBL;
            EstoqueBL = estoqueBL;
            ImpressaoBL = impressaoBL;
            ItemBL = itemBL;
            LogBL = logBL;
            PaleteBL = paleteBL;
            ProducaoBL = producaoBL;
            PaleteTmpBL = paleteTmpBL;
            EquipamentoBL = equipamentoBL;
        }

        /// <summary>
        /// Any exception from the log insert is discarded, so a logging failure never interrupts
        /// the caller. When no program code is given, "JALBEREX.API" is used.
        /// </summary>
        public async Task GerarLog(PaleteAutomacao palete, string dsLog)
        {
            try
            {
                await LogBL.Inserir(new Core.Domain.Entity.Log()
                {
                    CdEmpresa = palete.CdEmpresa,
                    CdFilial = palete.CdFilial,
                    DsLog = dsLog,
                    CdPrograma = palete.CdPrograma ?? "JALBEREX.API",
                    NmDocumento01 = "NR PALETE AUTOMACAO",
                    NrDocumento01 = palete.NrPalete,
                    NmDocumento05 = "INTEGRACAO AUTOMACAO",
                    NrDocumento05 = "INTEGRACAO AUTOMACAO",
                    IdUsuario = palete.CdUsuario
                });
            }
            catch { }
        }

        /// <summary>
        /// Every box gets the same timestamp, weight 0 and situation 2. The rows are keyed by the
        /// pallet number both as pallet barcode and as third-party pallet code.
        /// </summary>
        public async Task FecharPalete(PaleteAutomacao palete)
        {
            var dt = DateTime.Now;
            var lista = new List<PaleteTemporario>();
            foreach (var cx in palete.Caixas)
            {
                lista.Add(new PaleteTemporario()
                {
                    CdEmpresa = palete.CdEmpresa,
                    CdFilial = palete.CdFilial,
                    CdBarraPalete = palete.NrPalete,
                    CdBarraVolume = cx.NrCaixa,
                    QtPesoBalanca = 0,
                    DtPesagem = dt,
                    CdPlataforma = 0,
                    IdSituacaoPalete = 2,
                    CdUsuario = palete.CdUsuario,
                    CdItem = 0,
                    IdFaixa = 0,
                    CdPaleteTerceiro = palete.NrPalete
                });
            }

            // Existing temporary rows for this pallet are deleted before the insert, so sending
            // the same pallet again replaces its boxes instead of adding duplicates.
            await PaleteTmpBL.Excluir(palete.CdEmpresa, palete.CdFilial, null, null, palete.NrPalete);
            await PaleteTmpBL.Inserir(lista);
        }

        /// <summary>
        /// Runs in two phases. Resolution errors are logged and rethrown unchanged. File-writing
        /// errors are logged and replaced by one generic message.
        /// </summary>
        public async Task ImprimirPalete(PaleteAutomacao palete)
        {
            string cdBarraPalete = null;
            var cdPlataforma = 0;
            var dsOperacao = "Imprimir Palete: ";
            try
            {
                // The full request is logged as JSON before any check, so rejected requests are
                // also recorded.
                var dsJson = JsonConvert.SerializeObject(palete);
                await GerarLog(palete, dsOperacao + dsJson);

                if (string.IsNullOrEmpty(JALBEREXContext.Configuration.FilialXML.PackagePath))
                {
                    throw new JALBEREXException("Diretório base não definido para a criação do arquivo.");
                }

                // Only the first box with a non-empty number is used; its stock record decides the
                // pallet, and the other boxes are not checked.
                var cdBarraCaixa = palete.Caixas?.Find(x => !string.IsNullOrEmpty(x.NrCaixa))?.NrCaixa;
                if (!string.IsNullOrEmpty(cdBarraCaixa))
                {
                    var estoque = await EstoqueBL.ObterEstoqueCaixa(palete.CdEmpresa, palete.CdFilial, cdBarraCaixa);
                    if (estoque == null)
                    {
                        throw new JALBEREXException("Caixa não encontrada. " + cdBarraCaixa);
                    }
                    cdBarraPalete = estoque.CdBarraPalete;
                    if (string.IsNullOrEmpty(cdBarraPalete))
                    {
                        throw new JALBEREXException("Caixa sem palete.");
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(palete.NrPalete))
                    {
                        throw new JALBEREXException("Palete não informado.");
                    }

                    // Without boxes, the pallet number is turned into a sequential pallet barcode.
                    // When that fails, the newest recorded situation of the temporary rows is
                    // reported in preference to a plain "not found".
                    cdBarraPalete = await CdBarraBL.RetornarCbSequencial(palete.CdEmpresa, palete.CdFilial, TipoCodigoBarraEnum.Palete, palete.NrPalete);
                    if (string.IsNullOrEmpty(cdBarraPalete))
                    {
                        var log = await ObterLogPaleteTemporario(palete.CdEmpresa, palete.CdFilial, palete.NrPalete);
                        if (!string.IsNullOrEmpty(log))
                        {
                            throw new JALBEREXException(log);
                        }
                        throw new JALBEREXException("Palete não encontrado.");
                    }
                }

                if (string.IsNullOrEmpty(palete.DsEquipamentoTerceiro))
                {
                    var pp = await PaleteBL.ObterPalete(palete.CdEmpresa, palete.CdFilial, cdBarraPalete, true);
                    if (pp == null)
                    {
                        var log = await ObterLogPaleteTemporario(palete.CdEmpresa, palete.CdFilial, palete.NrPalete);
                        if (!string.IsNullOrEmpty(log))
                        {
                            throw new JALBEREXException(log);
                        }
                        throw new JALBEREXException("Palete não encontrado.");
                    }
                    // The equipment is the ninth character (index 8) of the pallet's third-party
                    // barcode. A barcode shorter than nine characters throws
                    // ArgumentOutOfRangeException, which the catch below logs and rethrows.
                    palete.DsEquipamentoTerceiro = pp.CdBarraTerceiro.Substring(8, 1);
                }

                cdPlataforma = await ObterPlataformaTerceiro(palete.CdEmpresa, palete.CdFilial, palete.DsEquipamentoTerceiro);
            }
            catch (Exception ex)
            {
                await GerarLog(palete, dsOperacao + ex.Message);
                throw;
            }

            try
            {
                var path = Path.Combine(JALBEREXContext.Configuration.FilialXML.PackagePath, "Dados", "Automacao_Impressao");
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }
                // For example, barcode "123" on platform 4 gives
                // Dados/Automacao_Impressao/ImpPalete123_4.txt, containing "123". Writing the same
                // pallet and platform again overwrites the file.
                File.WriteAllText(Path.Combine(path, $"ImpPalete{cdBarraPalete}_{cdPlataforma}.txt"), cdBarraPalete);
            }
            catch (Exception ex)
            {
                await GerarLog(palete, dsOperacao + ex.Message);
                throw new JALBEREXException("Erro ao gerar arquivo de controle de impressão do palete.");
            }
        }

        /// <summary>
        /// Lists equipment with the third argument 8 and matches the connection-string field
        /// against the equipment text exactly. The first match wins, and no match throws.
        /// </summary>
        private async Task<int> ObterPlataformaTerceiro(int cdEmpresa, int cdFilial, string dsEquipamentoTerceiro)
        {
            var equipamento = (await EquipamentoBL.Listar(cdEmpresa, cdFilial, 8)).Find(x => x.DsStringConexao == dsEquipamentoTerceiro);
            if (equipamento == null)
            {
                throw new JALBEREXException("Equipamento / plataforma não encontrada.");
            }
            return equipamento.CdPlataforma;
        }

        /// <summary>
        /// Looks up temporary rows by third-party code, keeps those with a situation text and
        /// returns the text of the latest weighing, or null if none has one.
        /// </summary>
        private async Task<string> ObterLogPaleteTemporario(int cdEmpresa, int cdFilial, string cdBarraTerceiro)
        {
            return (await PaleteTmpBL.Listar(cdEmpresa, cdFilial, null, null, cdBarraTerceiro, null))
                .FindAll(x => !string.IsNullOrEmpty(x.DsSituacao))
                .OrderByDescending(x => x.DtPesagem)
                .FirstOrDefault()?.DsSituacao;
        }

        /// <summary>
        /// Validates every pending box first and returns an ErrorResult on the first problem before
        /// anything is written. Failures during the write phase throw instead.
        /// </summary>
        public async Task<Result<Object>> ProduzirPaletizar(int cdEmpresa, int cdFilial, string cdPaleteTerceiro, string cdPrograma, string cdUsuario)
        {
            if (string.IsNullOrEmpty(cdPrograma))
            {
                cdPrograma = "JALBEREX7182";
            }
            if (string.IsNullOrEmpty(cdUsuario))
            {
                cdUsuario = "JALBEREX7182";
            }

            // Only rows in situation 2, the state FecharPalete writes, are processed.
            var lista = await PaleteTmpBL.Listar(cdEmpresa, cdFilial, null, null, cdPaleteTerceiro, 2);
            if (lista.Count == 0)
            {
                return new ErrorResult<object>("Palete " + cdPaleteTerceiro + " sem caixas pendentes.");
            }

            List<ControleEstoque> lstEstoque = new List<ControleEstoque>();
            List<CodigoBarra> lstCB = new List<CodigoBarra>();
            Palete paleteNew = null;
            Item item = null;
            // An empty list returns an error result above, so paleteNew is set by the loops below.
            foreach (var caixa in lista)
            {
                try
                {
                    var ce = await EstoqueBL.ObterEstoqueCaixa(caixa.CdEmpresa, caixa.CdFilial, caixa.CdBarraVolume);
                    if (ce != null)
                    {
                        // Each box is compared with the boxes already accepted. For example, items
                        // 10, 10, 11 fail at the third box with "itens diferentes".
                        if (lstCB.Any(x => x.CdItem != ce.CdItem) || lstEstoque.Any(x => x.CdItem != ce.CdItem))
                        {
                            throw new JALBEREXException("Palete " + caixa.CdPaleteTerceiro + " com itens diferentes.");
                        }
                        // The item is cached and reloaded only when the code changes. Because all
                        // boxes must share one item, it is normally loaded once.
                        if (item == null || item.Codigo != ce.CdItem)
                        {
                            item = await ItemBL.Obter(ce.CdEmpresa, ce.CdFilial, ce.CdItem);
                        }
                        await PaleteBL.ValidarPaletizacaoCaixa(paleteNew, ce, item);
                        lstEstoque.Add(ce);
                        // A box found in stock is palletized from stock; otherwise it must exist
                        // as a temporary barcode to be produced.
                        continue;
                    }

                    var cb = await CdBarraBL.ObterCBTemporario(caixa.CdEmpresa, caixa.CdFilial, caixa.CdBarraVolume);
                    if (cb == null)
                    {
                        throw new JALBEREXException("Código de barras não encontrado.");
                    }
                    if (lstCB.Any(x => x.CdItem != cb.CdItem) || lstEstoque.Any(x => x.CdItem != cb.CdItem))
                    {
                        throw new JALBEREXException("Palete " + caixa.CdPaleteTerceiro + " com itens diferentes.");
                    }
                    // Only dates are compared, so a box expiring today still passes.
                    if (cb.DtValidade.Date < DateTime.Now.Date)
                    {
                        throw new JALBEREXException("Caixa com validade vencida.");
                    }
                    if (item == null || item.Codigo != cb.CdItem)
                    {
                        item = await ItemBL.Obter(cb.CdEmpresa, cb.CdFilial, cb.CdItem);
                    }
                    if (item.IdControleCB == 0)
                    {
                        throw new JALBEREXException("Item não é controlado por código de barras.");
                    }
                    lstCB.Add(cb);
                }
                catch (Exception ex)
                {
                    return new ErrorResult<object>("Caixa " + caixa.CdBarraVolume + " : " + ex.Message);
                }
            }

            foreach (var cb in lstCB)
            {
                try
                {
                    // Item holds the single item shared by all validated boxes, so every barcode
                    // gets the same one.
                    cb.Item = item;
                    cb.CdPrograma = cdPrograma;
                    cb.CdUsuario = cdUsuario;
                    cb.CdPlataforma = -1;
                    // Each call receives the pallet returned by the previous call, building one
                    // pallet across all boxes. Produced boxes go in before stock boxes.
                    paleteNew = await PaleteBL.ProduzirPaletizarCaixa(paleteNew, cb);
                }
                catch (Exception ex)
                {
                    throw new JALBEREXException("Caixa " + cb.CdBarraVolume + " : " + ex.Message);
                }
            }
            foreach (var ce in lstEstoque)
            {
                try
                {
                    paleteNew = await PaleteBL.PaletizarCaixa(paleteNew, ce, item, 0, cdPrograma, cdUsuario);
                }
                catch (Exception ex)
                {
                    throw new JALBEREXException("Caixa " + ce.CdBarraVolume + " : " + ex.Message);
                }
            }

            // The pallet is closed and saved only after every box is added. Then the temporary
            // rows move to situation 3, so a repeated call finds no pending boxes.
            paleteNew.Status = StatusPaleteEnum.Fechado;
            await PaleteBL.Alterar(paleteNew);
            await PaleteTmpBL.AlterarSituacao(cdEmpresa, cdFilial, cdPaleteTerceiro, 3, cdUsuario, null, null);

            return new SuccessResult<object>("Processo realizado com sucesso.", AcaoRetornoEnum.Nenhuma, paleteNew);
        }

    }

}
