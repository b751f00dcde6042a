/*
 * Wraps dynamic-pallet operations on the "paletedinamico" route as asynchronous calls to the
 * inherited GetAsync and PostAsync helpers. Obter and Listar read pallets by barcode or by
 * platform, and the remaining methods post processing, completion, creation and platform-transfer
 * requests. Calls that report an outcome return Result<PaleteDinamico>, while Criar and
 * TransferirPlataforma only await the call and return nothing.
 */
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Services;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Api.Client.Proxy
{
    /// <summary>
    /// Proxy for the "paletedinamico" route.
    /// </summary>
    public class PaleteDinamicoProxy : ClientBase, IPaleteDinamicoService
    {
        public PaleteDinamicoProxy() : base(ClientConfig.BASEURL + "paletedinamico")
        {
        }

        public async Task<PaleteDinamico> Obter(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma)
        {
            return await this.GetAsync<PaleteDinamico>("obter", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarra", cdBarra, "cdPlataforma", cdPlataforma);
        }

        public async Task<List<PaleteDinamico>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma)
        {
            return await this.GetAsync<List<PaleteDinamico>>("listar", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPlataforma", cdPlataforma);
        }

        public async Task<Result<PaleteDinamico>> ProcessarPaleteDinamico(int cdEmpresa, int cdFilial, string cdBarra, int cdPlataforma, string cdUsuario, string cdPrograma, int nrSifTerminal)
        {
            // All seven values, including nrSifTerminal, are sent as name/value pairs with a null
            // body, and the outcome arrives as Result<PaleteDinamico>.
            return await this.PostAsync<Result<PaleteDinamico>>(null, "processar_palete_dinamico", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdBarra", cdBarra, "cdPlataforma", cdPlataforma, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "nrSifTerminal", nrSifTerminal);
        }

        public async Task<Result<PaleteDinamico>> CompletarPaleteDinamico(PaleteDinamico paleteDinamico)
        {
            // Here the whole PaleteDinamico is the body with no extra pairs, unlike
            // ProcessarPaleteDinamico, which sends only keys and codes.
            return await this.PostAsync<Result<PaleteDinamico>>(paleteDinamico, "completar_palete_dinamico");
        }

        public async Task Criar(PaleteDinamico palete)
        {
            await this.PostAsync<object>(palete, "criar");
        }

        public async Task<Result<PaleteDinamico>> CriarPaleteFisico(int cdEmpresa, int cdFilial, int cdPlataforma, string cdUsuario, string cdPrograma, string cdBarraVolume, string cdBarraPalete)
        {
            // Takes a volume barcode and a pallet barcode as separate pairs with a null body, and
            // returns the outcome in Result<PaleteDinamico>.
            return await this.PostAsync<Result<PaleteDinamico>>(null, "criar_palete_fisico", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPlataforma", cdPlataforma, "cdUsuario", cdUsuario, "cdPrograma", cdPrograma, "cdBarraVolume", cdBarraVolume, "cdBarraPalete", cdBarraPalete);
        }

        public async Task TransferirPlataforma(int cdEmpresa, int cdFilial, int cdPlataformaOrigem, int cdPlataformaDestino, string cdBarraPalete)
        {
            // Origin and destination platform codes are sent as separate pairs; the reply is read
            // as object and nothing is returned to the caller.
            await this.PostAsync<object>(null, "transferir_plataforma", "cdEmpresa", cdEmpresa, "cdFilial", cdFilial, "cdPlataformaOrigem", cdPlataformaOrigem, "cdPlataformaDestino", cdPlataformaDestino, "cdBarraPalete", cdBarraPalete);
        }
    }
}
