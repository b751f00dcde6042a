/*
 * Gives client code an IPaleteService that works through the palete resource of the HTTP API
 * instead of running pallet rules locally. Each working member passes its parameters to the
 * GetAsync or PostAsync inherited from ClientBase as alternating name and value arguments, and
 * returns the typed result of that call. The constructor sets the base address once, so every call
 * shares it. Only the three reads and the observation update reach the server. Every other
 * interface member throws NotImplementedException as soon as it is called.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.Domain.Enum;
using JALBEREX.Services;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client
{
    /// <summary>
    /// Inherits request handling from ClientBase and implements IPaleteService, so it can stand
    /// wherever that interface is consumed. A caller given this class must still avoid the members
    /// that only throw.
    /// </summary>
    public class PaleteProxy : ClientBase, IPaleteService
    {
        /// <summary>
        /// Appends "palete" directly to ClientConfig.BASEURL and adds no separator here, so BASEURL
        /// must carry its own trailing separator or the two names run together.
        /// </summary>
        public PaleteProxy() : base($"{ClientConfig.BASEURL}palete") { }

        #region GET
        /// <summary>
        /// All five filters go into every request, including the nullable item and localestoque and
        /// the cdPalete string. No value is checked before the call, so GetAsync and the server
        /// decide how a null filter is treated.
        /// </summary>
        public async Task<List<PaleteIncompleto>> ObterPaleteIncompleto(int cdEmpresa, int cdFilial, int? item, int? localestoque, string cdPalete)
        {
            return await this.GetAsync<List<PaleteIncompleto>>("cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "item", item, "localestoque", localestoque, "cdPalete", cdPalete);
        }

        /// <summary>
        /// idCarregarVolumes defaults to true, so callers that omit it send true. The flag goes out
        /// as the last name/value pair and is not used on the client side.
        /// </summary>
        public async Task<Palete> ObterPalete(int cdEmpresa, int cdFilial, string cdPalete, bool idCarregarVolumes = true)
        {
            return await this.GetAsync<Palete>("cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPalete", cdPalete, "idCarregarVolumes", idCarregarVolumes);
        }

        /// <summary>
        /// idStatusPalete is a plain int, not an enum value. cdPlataforma defaults to null, and the
        /// "cdPlataforma" pair is still passed with that null for GetAsync to handle.
        /// </summary>
        public async Task<List<Palete>> Listar(int cdEmpresa, int cdFilial, int idStatusPalete, int? cdPlataforma = null)
        {
            return await this.GetAsync<List<Palete>>("cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "idStatusPalete", idStatusPalete, "cdPlataforma", cdPlataforma);
        }
        #endregion GET

        #region POST
        /// <summary>
        /// Sends a POST with a null body and carries every field, the observation text and the user
        /// included, as name/value pairs. The object result of PostAsync is awaited, so any
        /// exception from it reaches the caller, and is then discarded.
        /// </summary>
        public async Task AtualizaObservacao(int cdEmpresa, int cdFilial, string cdPalete, string dsObservacao, string cdUsuario)
        {
            await this.PostAsync<object>(null, "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPalete", cdPalete, "dsObservacao", dsObservacao, "cdUsuario", cdUsuario);
        }

        #endregion POST
        #region Nao implementados

        /// <summary>
        /// From here down, every member throws NotImplementedException synchronously at the call,
        /// before any Task exists. Code that stores the returned Task to await later therefore
        /// fails at the call itself. The void validators throw in the same way.
        /// </summary>
        public Task Alterar(Palete palete)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> PaletizarCaixa(Palete palete, ControleEstoque caixa, Item item, int cdPlataforma, string cdPrograma, string cdUsuario)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> ProduzirPaletizarCaixa(Palete palete, CodigoBarra cbTemporario)
        {
            throw new NotImplementedException();
        }

        public Task Fechar(Palete palete)
        {
            throw new NotImplementedException();
        }

        public Task FecharEnderecar(Palete palete, string cdPrograma, int cdPosicao)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> ProduzirPaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal qtPesoProducao, string cdBarraPalete, Plataforma plataforma, string cdUsuario, string cdPrograma, string nrMartelo, int nrSIF, OrdemProducao ordemProducao, int? nrLoteProducao)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> PaletizarVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal? qtPeso, string cdBarraPalete, int cdPlataforma, string cdUsuario, string cdPrograma, string nrMartelo, int? cdOrdemProducao)
        {
            throw new NotImplementedException();
        }

        public Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario, string dsObservacao, string cdPrograma, int cdPlataforma)
        {
            throw new NotImplementedException();
        }

        public Task EstornarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdMotivo, string cdUsuario, string dsObservacao, string cdPrograma, int cdPlataforma, List<string> volumes)
        {
            throw new NotImplementedException();
        }

        public Task ImprimirCaixas(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdPlataforma, DateTime? dtOrigemValidade, int? qtCaixas, string programa, int? motivo, string usuario)
        {
            throw new NotImplementedException();
        }

        public Task AtualizarPosicaoFisica(int cdEmpresa, int cdFilial, string cdBarraPalete, int? cdLocalEstocagem, int? cdPosicao, int? cdMotivo, int idTransferencia, string cdUsuario)
        {
            throw new NotImplementedException();
        }

        public Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string cdBarraPaleteOrigem, string cdBarraPaleteDestino, string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma, int? cdMotivoSequestro)
        {
            throw new NotImplementedException();
        }

        public Task<Result<Palete>> TransferenciaEntrePaletes(int cdEmpresa, int cdFilial, string origem, string destino, string cdUsuario, List<ControleEstoque> Itens, bool gerarPalete, string cdPrograma, bool transferirReserva, int? cdOrdemCgt, int? cdItemOrdemCgt, int? sequenciaCgt, bool validarReserva, bool validarEnderecoReserva, bool substituirReserva, int? sqMovimento, int? cdMotivoSequestro)
        {
            throw new NotImplementedException();
        }

        public Task<Result<Palete>> FinalizarValidacaoCaixasPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, List<ControleEstoque> lstConferido, int cdPlataforma, string cdUsuario, string cdPrograma, List<AcaoRetornoEnum> lstAcao)
        {
            throw new NotImplementedException();
        }

        public Task GravarLogReimpressaoCB(List<ControleEstoque> CB, string usuario, int? motivoReimpressao, string programa)
        {
            throw new NotImplementedException();
        }

        public Task<Result<ControleEstoque>> ConsultarItemPalete(int cdEmpresa, int cdFilial, string cdBarraPalete, DateTime dtInicioValidade, DateTime dtProducao, int cdTurno)
        {
            throw new NotImplementedException();
        }

        public Task<PaleteAgrupador> ObterPaleteAgrupador(int cdEmpresa, int cdFilial, string cdBarra)
        {
            throw new NotImplementedException();
        }

        public Task ValidarPaletizacaoCaixa(Palete palete, ControleEstoque caixa, Item item)
        {
            throw new NotImplementedException();
        }

        public void ValidarPalete(Palete palete)
        {
            throw new NotImplementedException();
        }

        public void ValidarPaleteCompleto(Palete palete)
        {
            throw new NotImplementedException();
        }

        public Task<ControleEstoque> ValidarPaletizacaoVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolumes, decimal? qtPeso, string cdBarraPalete, int? cdOrdemProducao, string cdPrograma)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> ValidarPaletizacao(int cdEmpresa, int cdFilial, string cdBarraPalete, string cdPrograma)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> ValidarTransferenciaOrigem(int cdEmpresa, int cdFilial, string cdBarraPalete)
        {
            throw new NotImplementedException();
        }

        public Task<Palete> ValidarTransferenciaDestino(int cdEmpresa, int cdFilial, string cdBarraPaleteDestino, string cdBarraPaleteOrigem, bool limitarQtde, int? cdMotivoSequestro)
        {
            throw new NotImplementedException();
        }

        public void ValidarControleLoteMontagemPalete(Item item, List<ControleEstoque> listaDestino, string nrLoteInterno, string nrShippingMark)
        {
            throw new NotImplementedException();
        }

        public void ValidarTransferenciaCertificado(ControleEstoque origem, List<ControleEstoque> lstDestino)
        {
            throw new NotImplementedException();
        }

        public Result<object> ValidarDataMontagemPalete(Item item, List<ControleEstoque> listaCE, DateTime? dtNova)
        {
            throw new NotImplementedException();
        }

        public void ValidarTransferenciaRemessaArmExp(int empresaOrg, int filialOrg, int idRemessaArmExpOrg, long? notaFiscalOrg, string serieOrg, int empresaDest, int filialDest, int idRemessaArmExpDest, long? notaFiscalDest, string serieDest)
        {
            throw new NotImplementedException();
        }

        public Task<ControleEstoque> ValidarCaixaPalete(Palete palete, string cdBarraVolume, Item item, ItemFaixa itemFaixa)
        {
            throw new NotImplementedException();
        }

        public Task<ControleEstoque> ValidarConferenciaRcb(Palete palete, string cdBarraVolume, OrdemCarregamento ordemCgt)
        {
            throw new NotImplementedException();
        }
        #endregion Nao implementados
    }
}
