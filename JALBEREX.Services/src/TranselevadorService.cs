/*
 * Exchanges data with an automated storage crane over HTTP. Pending products go out as one JSON
 * array and pending movements go out one at a time. Each movement is finalized in stock only after
 * it has been sent. Replies from the crane are parsed. "ASO" replies are applied here pallet by
 * pallet, by updating the pallet's address or addressing it into automated storage, and every
 * other reply type goes to the business layer. Outbound failures are logged and swallowed, while
 * reply failures are logged and rethrown. All database work goes through the injected business
 * objects, and the HTTP calls go through TranselevadorClient.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JALBEREX.Services
{
    public class TranselevadorService : BaseService, ITranselevadorService
    {
        private readonly ITranselevadorBusiness TranselevadorBL;
        private readonly IMovimentoEstocagemBusiness MovEstocagemBL;
        private readonly IMotivoMovimentoBusiness MotivoBL;
        private readonly IPaleteBusiness PaleteBL;
        private readonly IEnderecoBusiness EnderecoBL;
        private readonly ILogBusiness LogBL;
        /// <summary>
        /// Written as both program and user on finalized movements, addressings, address updates
        /// and logs.
        /// </summary>
        private readonly string CdPrograma = "JALBEREX.API";

        public TranselevadorService(
            IUnitOfWork unit,
            ITranselevadorBusiness business,
            IMovimentoEstocagemBusiness movEstocagemBL,
            IMotivoMovimentoBusiness motivoBL,
            IPaleteBusiness paleteBL,
            IEnderecoBusiness enderecoBL,
            ILogBusiness logBL
        ) : base(unit)
        {
            TranselevadorBL = business;
            MovEstocagemBL = movEstocagemBL;
            MotivoBL = motivoBL;
            PaleteBL = paleteBL;
            EnderecoBL = enderecoBL;
            LogBL = logBL;
        }


        /// <summary>
        /// Marks products as pending, reads them and posts them in a single request, then marks
        /// them integrated. Any failure is logged and not rethrown, so the caller of this method
        /// never sees an error.
        /// </summary>
        public async Task EnviarProdutos(CancellationToken stoppingToken, int cdEmpresa, int cdFilial)
        {
            #region Envia itens

            string nmOperacao = "TRANSELEVADOR - PRODUTOS";

            try
            {
                await TranselevadorBL.MarcarProdutoPendente(cdEmpresa, cdFilial, null);

                List<TranselevadorProduto> lst = await TranselevadorBL.ConsultarProdutos(cdEmpresa, cdFilial);
                // An empty read returns early, before the integrated mark.
                if (lst.Count == 0)
                    //nada a fazer
                    return;

                string url = AppSettings.Machine.Transelevador.Url + AppSettings.Machine.Transelevador.Produtos.Url;
                TranselevadorClient client = new TranselevadorClient();
                string json = await GerarListaProdutoJson(lst);
                await client.ExecuteCommandAsync(url, json);

                // Reached only when the post succeeded. If the post throws, the products are not
                // marked integrated.
                await TranselevadorBL.MarcarProdutoIntegrado(cdEmpresa, cdFilial, null);
            }
            catch (Exception ex)
            {
                await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, ex.Message, null);
            }

            #endregion
        }
        /// <summary>
        /// Joins the products' DsJson values verbatim, so each value must already be a complete
        /// JSON value. For example, {"a":1} and {"b":2} become [{"a":1},{"b":2}].
        /// </summary>
        private async Task<string> GerarListaProdutoJson(List<TranselevadorProduto> lst)
        {
            return await Task.Run(() =>
            {
                string json = "[" + string.Join(",", lst.ConvertAll(x => x.DsJson).ToArray()) + "]";
                return json;
            });
        }


        /// <summary>
        /// Sends each movement in its own request, so one failure does not block the rest. A
        /// failure on one movement is logged together with that movement, and the loop goes on. The
        /// outer catch covers the query and the URL build.
        /// </summary>
        public async Task EnviarMovimentacoes(CancellationToken stoppingToken, int cdEmpresa, int cdFilial)
        {
            string nmOperacao = "TRANSELEVADOR - MOVIMENTAÇÕES";

            try
            {
                List<TranselevadorMovimento> lst = await TranselevadorBL.ConsultarMovimentos(cdEmpresa, cdFilial);
                if (lst.Count == 0)
                    return; //nada a fazer

                string url = AppSettings.Machine.Transelevador.Url + AppSettings.Machine.Transelevador.Movimentacoes.Url;
                TranselevadorClient client = new TranselevadorClient();

                foreach (TranselevadorMovimento movimento in lst)
                {
                    // Cancellation is checked only between movements. A request that has already
                    // started is not interrupted.
                    if (stoppingToken.IsCancellationRequested)
                        break;

                    // Finalization comes after the send inside the same try. A failed send leaves
                    // the movement unfinalized, and it is read again on the next call. A grouped
                    // movement (CdGrupo > 0) finalizes its whole group, and any other movement is
                    // finalized by its SqMovimento.
                    try
                    {
                        //envia a movimentação para o Transelevador
                        await client.ExecuteCommandAsync(url, movimento.DsJson);
                        //finaliza a movimentação no gerenciador
                        if (movimento.CdGrupo > 0)
                            await MovEstocagemBL.FinalizarGrupoMovimentacao(cdEmpresa, cdFilial, movimento.CdGrupo, 4, CdPrograma, CdPrograma);
                        else
                            await MovEstocagemBL.FinalizarMovimentacao(cdEmpresa, cdFilial, movimento.SqMovimento, 4, CdPrograma, CdPrograma);
                    }
                    catch (Exception ex)
                    {
                        await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, ex.Message, movimento);
                    }
                }
            }
            catch (Exception ex)
            {
                await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, ex.Message, null);
            }
        }


        /// <summary>
        /// Errors are logged with the raw JSON and rethrown, so the caller sees that the reply
        /// failed.
        /// </summary>
        public async Task ProcessarRetorno(int cdEmpresa, int cdFilial, string json)
        {
            string nmOperacao = "TRANSELEVADOR - RETORNO";

            try
            {
                var ret = JsonConvert.DeserializeObject<TranselevadorRetorno>(json);

                // Only "ASO" is unpacked here. Any other MessageType is passed on to the business
                // layer as the raw string.
                if (ret.MessageType == "ASO")
                {
                    List<TranselevadorASO> lista = ret.GetMessages<TranselevadorASO>();
                    await ProcessarRetornoASO(cdEmpresa, cdFilial, lista);
                }
                else
                    await TranselevadorBL.ProcessarRetorno(cdEmpresa, cdFilial, json);
            }
            catch (Exception ex)
            {
                await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, ex.Message, json);
                throw;
            }
        }
        /// <summary>
        /// Processes messages in order and stops at the first failure. Messages applied before that
        /// failure stay applied, and later ones are skipped. Each failure is logged here with its
        /// message and again by ProcessarRetorno with the full payload.
        /// </summary>
        private async Task ProcessarRetornoASO(int cdEmpresa, int cdFilial, List<TranselevadorASO> lista)
        {
            string nmOperacao = "TRANSELEVADOR - RETORNO";

            // Loaded on the first pallet that needs addressing and then reused for the rest of the
            // list.
            IEnumerable<IMotivoMovimento> motivos = null;
            foreach (TranselevadorASO aso in lista)
            {
                try
                {
                    //[RNG TRANSELEVADOR]
                    //após a conferência, verifica se o movimento recém efetuado faz parte do plano de movimento do armazém automático
                    //1) Se for, atualiza o endereço do palete na posição origem 
                    //2) Se não for, efetua o endereçamento do palete forçando a posição de estoque para o armazém automático

                    Palete palete = await PaleteBL.ObterPalete(cdEmpresa, cdFilial, aso.ContainerCode, false) ?? throw new JALBEREXException("Palete não encontrado.");
                    //[RN0925] Somente pode endereçar/apanhar paletes aguardando endereçamento/disponível
                    if (palete.Status != StatusPaleteEnum.AguardandoEndereçamento
                        && palete.Status != StatusPaleteEnum.Disponível
                        )
                        throw new JALBEREXException($"Palete está {palete.Status}. Operação não permitida.");

                    // A pallet that already has a storage position only has its address moved. A
                    // pallet with no position goes through full addressing with a movement reason.
                    if (palete.CdEstocagemPosicao != null)
                    {
                        //palete já estocado no local origem, atualiza o endereço
                        int cdPosicaoDestino = await EnderecoBL.ObterPosicaoDestinoTranselevador(cdEmpresa, cdFilial, palete.CdEstocagemPosicao.Value);
                        //se a posição destino não foi encontrada, efetua o endereçameto por armazenagem automatica
                        if (cdPosicaoDestino == 0)
                        {
                            cdPosicaoDestino = await EnderecoBL.ObterPosicaoArmazItemTranselevador(cdEmpresa, cdFilial, palete.CdItem, true);
                            if (cdPosicaoDestino == 0)
                                throw new JALBEREXException("Posicão destino não encontrada.");
                        }

                        await TranselevadorBL.AtualizarEnderecoPalete(cdEmpresa, cdFilial, palete.Codigo, cdPosicaoDestino, CdPrograma);
                    }
                    else
                    {
                        if (motivos == null)
                        {
                            motivos = await MotivoBL.ListarPorPrograma("JALBEREX7070");
                            // An empty configuration is logged with the whole message list. The
                            // throw is then caught below and logged again with the current
                            // message.
                            if (motivos.Count() == 0)
                            {
                                string msg = $"Motivos de armenagem não configurados para o programa {"JALBEREX7070"}";
                                await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, msg, lista);
                                throw new JALBEREXException(msg);
                            }
                        }

                        //a unidade logística (container code) bipada ainda não estocada na máquina, efetua o endereçamento
                        //isso é porque a máquida manda o palete não no estado real que está
                        MotivoMovimento motivo = motivos
                            .Where(x => x.IdMovimentaEstoque == 1
                                && (
                                        (palete.Status == StatusPaleteEnum.Disponível && x.IdStatusVolume == 2)
                                            || (palete.Status == StatusPaleteEnum.AguardandoEndereçamento && x.IdStatusVolume == 1)
                                    )
                            )
                            .FirstOrDefault() as MotivoMovimento ?? throw new JALBEREXException("Motivo de armazenamento / troca de endereço não encontrado.");

                        int cdPosicao = await EnderecoBL.ObterPosicaoArmazItemTranselevador(cdEmpresa, cdFilial, palete.CdItem, true);
                        if (cdPosicao == 0)
                            throw new JALBEREXException("Posicão destino não encontrada.");

                        // The pallet barcode, the item, the position found above and the chosen
                        // reason code fully describe the addressing. CdLocalEstocagem is left at
                        // 0.
                        Enderecamento param = new Enderecamento()
                        {
                            CdEmpresa = cdEmpresa,
                            CdFilial = cdFilial,
                            CdBarraPalete = palete.Codigo,
                            CdItem = palete.CdItem,
                            CdLocalEstocagem = 0,
                            CdPosicao = cdPosicao,
                            CdMotivo = motivo.Codigo,
                            CdPrograma = CdPrograma,
                            CdUsuario = CdPrograma
                        };

                        await EnderecoBL.EnderecarPalete(param);
                    }
                }
                catch (Exception ex)
                {
                    await InserirLogErro(cdEmpresa, cdFilial, nmOperacao, ex.Message, aso);
                    throw;
                }
            }
        }
        /// <summary>
        /// Writes a "SUCESSO" log row for an operation. Any exception is swallowed.
        /// </summary>
        private async Task InserirLogProcessamento(int cdEmpresa, int cdFilial, string nmOperacao)
        {
            try
            {
                string tpRetorno = "SUCESSO";
                Log log = new Log()
                {
                    DsLog = "Processamento",
                    CdEmpresa = cdEmpresa,
                    CdFilial = cdFilial,
                    CdPrograma = CdPrograma,
                    NmDocumento01 = nmOperacao,
                    NrDocumento01 = tpRetorno
                };
                await LogBL.Inserir(log);
            }
            catch { }
        }
        /// <summary>
        /// Swallows its own exceptions. A failure while logging therefore cannot replace the
        /// exception that a caller rethrows after logging.
        /// </summary>
        private async Task InserirLogErro(int cdEmpresa, int cdFilial, string nmOperacao, string dsLog, object obj)
        {
            try
            {
                string tpRetorno = "ERRO";
                // Appends a newline and the object serialized as JSON. For example, "Palete não
                // encontrado." with an ASO message becomes that text, a newline, and then the
                // message's JSON. A null object leaves only the trailing newline.
                dsLog += Environment.NewLine + (obj != null ? JsonConvert.SerializeObject(obj) : string.Empty);
                Log log = new Log()
                {
                    DsLog = dsLog,
                    CdEmpresa = cdEmpresa,
                    CdFilial = cdFilial,
                    CdPrograma = CdPrograma,
                    NmDocumento01 = nmOperacao,
                    NrDocumento01 = tpRetorno
                };
                await LogBL.Inserir(log);
            }
            catch { }
        }
    }
}
