/*
 * Exposes label layouts, their variables, item variables and images, and the parameter sets used
 * to fill a label, all by handing each call to the label repository. Parameter queries come back
 * as DataSet objects built by the repository for pallet, box, volume, item or transformation
 * labels. Image calls record or remove images sent for a connection string. Printing is either
 * queued through the database or asks the repository to print grouping pallet labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.DTO;
using JALBEREX.Core.Domain.Entity;
using JALBEREX.Core.RepositoryContract;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// Label layouts and their parameters for printing.
    /// The repository has no filter for inactive labels or variables, so blnSomenteAtivos is not
    /// passed on.
    /// </summary>
    public class EtiquetaBusiness : BaseBusiness, IEtiquetaBusiness
    {
        private readonly IEtiquetaRepository EtiquetaRepository;

        public EtiquetaBusiness(IEtiquetaRepository etiquetaRepository)
        {
            this.EtiquetaRepository = etiquetaRepository;
        }

        /// <summary>
        /// The overloads narrow the query step by step: company and branch, then platform, then
        /// item and label type.
        /// </summary>
        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, bool blnSomenteAtivos = true)
        {
            return await EtiquetaRepository.Listar(cdEmpresa, cdFilial);
        }

        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, bool blnSomenteAtivos = true)
        {
            return await EtiquetaRepository.Listar(cdEmpresa, cdFilial, cdPlataforma);
        }

        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdTipoEtiqueta, bool blnSomenteAtivos = true)
        {
            // This overload always sends true for the repository's item-control flag and null for
            // the label code; the next overload lets the caller set both.
            return await EtiquetaRepository.Listar(cdEmpresa, cdFilial, cdPlataforma, cdItem, cdTipoEtiqueta, true, null);
        }

        public async Task<List<Etiqueta>> Listar(int cdEmpresa, int cdFilial, int cdPlataforma, int cdItem, int cdTipoEtiqueta, bool blnSomenteAtivos, bool idControlaitem, int? cdEtiqueta)
        {
            return await EtiquetaRepository.Listar(cdEmpresa, cdFilial, cdPlataforma, cdItem, cdTipoEtiqueta, idControlaitem, cdEtiqueta);
        }

        public async Task<List<EtiquetaVariavel>> ListarVariavel(int cdEtiqueta, bool blnSomenteAtivos = true)
        {
            return await EtiquetaRepository.ListarVariavel(cdEtiqueta);
        }

        public async Task<List<VariavelItem>> ListarVariaveisItem(int cdEtiqueta, int cdItem)
        {
            return await EtiquetaRepository.ListarVariaveisItem(cdEtiqueta, cdItem);
        }

        public async Task<List<ImagensEtiqueta>> ListarImagemEtiqueta(int cdEtiqueta, int cdItem, string dsConexao)
        {
            return await EtiquetaRepository.ListarImagemEtiqueta(cdEtiqueta, cdItem, dsConexao);
        }

        /// <summary>
        /// cdInventario may be null and is passed on as is; the pallet lookup is by barcode alone,
        /// without company or branch.
        /// </summary>
        public async Task<DataSet> ConsultaParametrosEtiquetaPalete(string cdBarra, int? cdInventario)
        {
            return await EtiquetaRepository.ConsultaParametrosEtiquetaPalete(cdBarra, cdInventario);
        }

        public async Task<DataSet> ConsultaParametrosEtiquetaCaixa(string cdBarra)
        {
            return await EtiquetaRepository.ConsultaParametrosEtiquetaCaixa(cdBarra);
        }

        public async Task<DataSet> ConsultaParametrosEtiquetaVolume(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, int cdTurno, string cdBarraPalete)
        {
            return await EtiquetaRepository.ConsultaParametrosEtiquetaVolume(cdEmpresa, cdFilial, cdItem, dtProducao, dtInicioValidade, cdTurno, cdBarraPalete);
        }

        /// <summary>
        /// Unlike the volume query, this one also takes a validity date, a batch number and a label
        /// count.
        /// </summary>
        public async Task<DataSet> ConsultaParametrosEtiquetaItem(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, DateTime dtInicioValidade, DateTime dtValidade, string nrLote, int cdTurno, int qtEtiqueta)
        {
            return await EtiquetaRepository.ConsultaParametrosEtiquetaItem(cdEmpresa, cdFilial, cdItem, dtProducao, dtInicioValidade, dtValidade, nrLote, cdTurno, qtEtiqueta);
        }

        public async Task<DataSet> ConsultaParametrosEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo)
        {
            return await EtiquetaRepository.ConsultaParametrosEtiquetaTransformacao(cdEmpresa, cdFilial, cdBarraPalete, cdMotivo);
        }

        /// <summary>
        /// InserirImagemEnviada and ExcluirImagemEnviada both key the sent images by the connection
        /// string; the delete takes a nullable image code and passes null through as given.
        /// </summary>
        public async Task InserirImagemEnviada(int cdImage, string dsConexao)
        {
            await EtiquetaRepository.InserirImagemEnviada(cdImage, dsConexao);
        }

        public async Task ExcluirImagemEnviada(string dsConexao, int? cdImage)
        {
            await EtiquetaRepository.ExcluirImagemEnviada(dsConexao, cdImage);
        }

        /// <summary>
        /// Text and queue name are handed over unchanged; nothing is checked first.
        /// </summary>
        public async Task ImprimirCompartilhadaViaBanco(string dsTexto, string dsFila)
        {
            await EtiquetaRepository.ImprimirCompartilhadaViaBanco(dsTexto, dsFila);
        }

        /// <summary>
        /// Despite the name and the path argument, no file system is read here: a null or empty
        /// directory name from the repository gives false, and any other text gives true.
        /// </summary>
        public async Task<bool> VerificarExisteAllDirectories(string dsPath)
        {
            // The queue is printed through the database only when the database knows a directory for it.
            return !string.IsNullOrEmpty(await EtiquetaRepository.ObterNomeDiretorioBanco(dsPath));
        }

        public async Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario)
        {
            await EtiquetaRepository.ImprimirEtiquetaPaleteAgrupador(cdEmpresa, cdFilial, qtEtiqueta, cdPlataforma, cdUsuario);
        }
    }
}
