/*
 * Declares label printing. Several ImprimirEtiqueta overloads select the label by barcode, by item
 * and production date, or by a batch of CodigoBarra records. There are dedicated prints for
 * inventory pallets, pallet addresses, transformations, grouping pallets and receiving
 * inspections.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    /// <summary>
    /// Contrato da service de impressão de etiquetas.
    /// </summary>
    public interface IImpressaoService
    {
        Task<Impressao> ObterImpressao(string cdBarra, Etiqueta etiqueta);

        Task ImprimirEtiqueta(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, Etiqueta etiqueta, int cdPlataforma, string cdBarraPalete);

        Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, Etiqueta etiqueta);

        Task ImprimirEtiqueta(string cdBarra, int cdPlataforma);

        /// <summary>
        /// Takes dsConexaoImpressora explicitly, while the other barcode overloads take only the
        /// platform.
        /// </summary>
        Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, string dsConexaoImpressora);

        Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra);

        Task ImprimirEtiquetaItem(CodigoBarra cb);

        Task ImprimirEtiquetaPaleteInventario(string cdBarra, int cdPlataforma, int cdInventario);

        Task ImprimirEtiquetaEnderecoPalete(string cdBarra, int cdPlataforma);

        Task ImprimirEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo, int cdPlataforma, Etiqueta etiqueta);

        /// <summary>
        /// The only print that takes a count, qtEtiqueta, instead of a barcode or an entity.
        /// </summary>
        Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario);

        Task ImprimirEtiquetaInspecao(InspecaoRecebimento inspecaoRecebimento, int cdPlataforma);
    }
}
