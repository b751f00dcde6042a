/*
 * Looks up, generates and stores barcodes through the barcode repository, and adds two operations
 * that combine several collaborators. GerarCodigoBarra first gathers what every box of a
 * production shares: the item, its validity date, an internal lot number and the standard weights.
 * It then asks the repository for one temporary box barcode per volume and inserts each record
 * before building the next. ObterSIF reads the SIF from the stock box of the branch held in the
 * static JALBEREXContext profile, so that profile must be set before it is called. The remaining
 * members forward their arguments unchanged to the repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Common.Enum;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Barcodes: sequential and temporary barcodes, and the generation of box barcodes for a production.
    /// </summary>
    public class CodigoBarraBusiness : BaseBusiness, ICodigoBarraBusiness
    {
        /// <summary>
        /// Repository that generates, validates and stores barcodes; every method of this class
        /// uses it.
        /// </summary>
        private readonly ICodigoBarraRepository CodigoBarraRepository;
        /// <summary>
        /// Supplies the item record, the validity date and the standard weights used by
        /// GerarCodigoBarra.
        /// </summary>
        private readonly IItemBusiness ItemBusiness;
        /// <summary>
        /// Used only to generate the internal lot number shared by all boxes of one
        /// GerarCodigoBarra call.
        /// </summary>
        private readonly IProducaoRepository ProducaoRepository;
        /// <summary>
        /// Used only by ObterSIF to find the stock box that carries a barcode.
        /// </summary>
        private readonly IEstoqueRepository EstoqueRepository;

        public CodigoBarraBusiness(ICodigoBarraRepository codigoBarraRepository, IItemBusiness itemBusiness, IProducaoRepository producaoRepository, IEstoqueRepository estoqueRepository)
        {
            this.CodigoBarraRepository = codigoBarraRepository;
            this.ItemBusiness = itemBusiness;
            this.ProducaoRepository = producaoRepository;
            this.EstoqueRepository = estoqueRepository;
        }

        public async Task<string> RetornarCbSequencial(int cdEmpresa, int cdFilial, TipoCodigoBarraEnum idTipoCB, string cdSequencia)
        {
            return await CodigoBarraRepository.RetornarCbSequencial(cdEmpresa, cdFilial, idTipoCB, cdSequencia);
        }

        public async Task<TipoCodigoBarraEnum> ValidarTipoCodigoBarra(string cdBarra)
        {
            return await CodigoBarraRepository.ValidarTipoCodigoBarra(cdBarra);
        }

        public async Task<IEnumerable<PrefixoCodigoBarra>> ListarPrefixoCodigoBarra(int idSituacao)
        {
            return await CodigoBarraRepository.ListarPrefixoCodigoBarra(idSituacao);
        }

        /// <summary>
        /// With the defaults, cdFaixa is sent as 0 and nrSif as null; GerarCodigoBarra calls the
        /// repository itself with the Caixa type and its own SIF rather than going through this
        /// method.
        /// </summary>
        public async Task<string> GerarCBTemporario(int cdEmpresa, int cdFilial, int idTipo, int cdItem, int cdFaixa = 0, int? nrSif = null)
        {
            return await CodigoBarraRepository.GerarCBTemporario(cdEmpresa, cdFilial, idTipo, cdItem, cdFaixa, nrSif);
        }

        public async Task<CodigoBarra> ObterCBTemporario(int cdEmpresa, int cdFilial, string cdBarraVolume)
        {
            return await CodigoBarraRepository.ObterCBTemporario(cdEmpresa, cdFilial, cdBarraVolume);
        }

        public async Task<string> RetornaQtdePrevisaoCbTemporario(int cdEmpresa, int cdFilial, DateTime dtProducao, int cdRastreabilidade)
        {
            return await CodigoBarraRepository.RetornaQtdePrevisaoCbTemporario(cdEmpresa, cdFilial, dtProducao, cdRastreabilidade);
        }

        public async Task AtualizaCbTemporio(int cdEmpresa, int cdFilial, int lblRastreab, string CdBarraVolume, DateTime DtInicioEmbalagem, string cdUsuario)
        {
            await CodigoBarraRepository.AtualizaCbTemporio(cdEmpresa, cdFilial, lblRastreab, CdBarraVolume, DtInicioEmbalagem, cdUsuario);
        }

        public async Task InserirCBTemporario(CodigoBarra cbTemp)
        {
            await CodigoBarraRepository.InserirCBTemporario(cbTemp);
        }

        /// <summary>
        /// Builds qtVolume box records that share every value except CdBarraVolume, then returns
        /// them with the Item already set. If qtVolume is 0 or negative, the loop never runs and an
        /// empty list is returned, although the four lookups before it have already run. Example:
        /// qtVolume 3 generates three barcodes, inserts three records and returns a list of three
        /// with one nrLote and one dtValidade.
        /// </summary>
        public async Task<List<CodigoBarra>> GerarCodigoBarra(int cdEmpresa, int cdFilial, int cdItem, DateTime dtAbate, DateTime dtProducao, int cdTurno, int qtVolume, decimal qtPeso, string nrMartelo, string cdUsuario, string cdPrograma, int cdPlataforma, int? cdOrdemProducao, int nrSIF, int? nrLoteProducao)
        {
            var item = await ItemBusiness.Obter(cdEmpresa, cdFilial, cdItem, cdPlataforma);
            var dtValidade = await ItemBusiness.GerarDataValidade(cdEmpresa, cdFilial, cdItem, dtAbate, dtProducao);
            // The lot is generated once, before the loop, so every box of this call gets the same
            // NrLoteInterno.
            var nrLote = await ProducaoRepository.GerarLoteInterno(cdEmpresa, cdFilial, dtAbate, dtProducao, cdItem, cdTurno, nrMartelo, cdOrdemProducao, nrSIF, nrLoteProducao);
            var lista = new List<CodigoBarra>();
            // The item's standard weights for the given packaging weight go on every box.
            var peso = await ItemBusiness.ObterPesoPadrao(cdEmpresa, cdFilial, cdItem, cdPlataforma, qtPeso);
            // Generation and insertion alternate box by box, so if a call fails partway through,
            // the boxes built before it have already been inserted.
            for (int i = 0; i < qtVolume; i++)
            {
                var cb = new CodigoBarra()
                {
                    CdEmpresa = cdEmpresa,
                    CdFilial = cdFilial,
                    CdItem = cdItem,
                    CdBarraVolume = await CodigoBarraRepository.GerarCBTemporario(cdEmpresa, cdFilial, (int)TipoCodigoBarraEnum.Caixa, cdItem, 0, nrSIF),
                    DtInicioValidade = dtAbate,
                    DtProducao = dtProducao,
                    DtValidade = dtValidade,
                    CdTurno = cdTurno,
                    IdMartelo = nrMartelo,
                    CdOrdemProducao = cdOrdemProducao,
                    QtPesoProducao = peso?.QtPesoProducao ?? qtPeso,
                    QtPesoLiquido = peso?.QtPesoLiquido ?? 0,
                    QtPesoBruto = peso?.QtPesoBruto ?? 0,
                    NrLoteInterno = nrLote,
                    NrLoteProducao = nrLoteProducao,
                    NrSifTerminal = nrSIF,
                    CdPlataforma = cdPlataforma,
                    CdUsuario = cdUsuario,
                    CdPrograma = cdPrograma,
                    Item = item
                };
                await CodigoBarraRepository.InserirCBTemporario(cb);
                lista.Add(cb);
            }
            return lista;
        }

        /// <summary>
        /// Throws JALBEREXException when the logged branch has no stock box for cdBarra, or when
        /// that box has no SIF.
        /// </summary>
        public async Task<int> ObterSIF(string cdBarra)
        {
            // The SIF is the one of the box in the logged branch's stock.
            var filial = JALBEREXContext.Perfil.FilialLogada;
            var caixa = await EstoqueRepository.ObterEstoqueCaixa(filial.CdEmpresa, filial.Codigo, cdBarra);
            if (caixa?.NrSIF == null)
            {
                throw new JALBEREXException("SIF não encontrado para o código de barras " + cdBarra + ".");
            }
            return caixa.NrSIF.Value;
        }
    }
}
