/*
 * Declares the printing contract for etiquetas. Six ImprimirEtiqueta overloads accept an item with
 * production date, a single cdBarra with an Etiqueta or a dsConexaoImpressora string, or a list of
 * CodigoBarra with an optional Equipamento or Dispositivo. Other members print for inventory,
 * address, transformation, agrupador and inspection cases. One property is read synchronously.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JALBEREX.Core.Domain.Business
{
    public interface IImpressaoBusiness
    {
        Task<Impressao> ObterImpressao(string cdBarra, Etiqueta etiqueta);
        /// <summary>
        /// This is the only overload driven by cdItem and dtProducao instead of a cdBarra or a
        /// CodigoBarra list.
        /// </summary>
        Task ImprimirEtiqueta(int cdEmpresa, int cdFilial, int cdItem, System.DateTime dtProducao, Etiqueta etiqueta, int cdPlataforma, string cdBarraPalete);
        Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, Etiqueta etiqueta);
        /// <summary>
        /// Takes a plain dsConexaoImpressora string in place of an Etiqueta.
        /// </summary>
        Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, string dsConexaoImpressora);
        Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra);
        Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra, Equipamento equipamento);
        Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra, Dispositivo dispositivo);
        Task ImprimirEtiquetaItem(CodigoBarra cb);
        Task ImprimirEtiquetaItem(CodigoBarra cb, Equipamento equipamento);
        Task ImprimirEtiquetaPaleteInventario(string cdBarra, int cdPlataforma, int cdInventario);
        Task ImprimirEtiquetaEnderecoPalete(string cdBarra, int cdPlataforma);
        Task ImprimirEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo, int cdPlataforma, Etiqueta etiqueta);
        Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario);
        Task ImprimirEtiquetaInspecao(InspecaoRecebimento inspecaoRecebimento, int cdPlataforma);
        /// <summary>
        /// This read-only bool is the only member that is not a Task, so reading it never needs
        /// await.
        /// </summary>
        bool ControleImagensDB { get; }
    }
}
