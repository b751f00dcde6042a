/*
 * Label printing service that forwards every request to the injected IImpressaoBusiness.
 * ObterImpressao returns data, while every other method only awaits the print call. No method
 * opens a unit-of-work transaction. The ImprimirEtiqueta overloads differ in how the label is
 * identified: by company, branch, item and production date; by a bar code with platform plus an
 * Etiqueta or printer connection string; or by a list of CodigoBarra.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Business;
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Services
{
    public class ImpressaoService : BaseService, IImpressaoService
    {
        /// <summary>
        /// Readonly reference assigned in the constructor and used by all methods.
        /// </summary>
        readonly IImpressaoBusiness ImpressaoBusiness;

        public ImpressaoService(IUnitOfWork unit, IImpressaoBusiness impressaoBusiness)
            : base(unit)
        {
            ImpressaoBusiness = impressaoBusiness;
        }

        public async Task<Impressao> ObterImpressao(string cdBarra, Etiqueta etiqueta)
        {
            return await ImpressaoBusiness.ObterImpressao(cdBarra, etiqueta);
        }

        public async Task ImprimirEtiqueta(int cdEmpresa, int cdFilial, int cdItem, DateTime dtProducao, Etiqueta etiqueta, int cdPlataforma, string cdBarraPalete)
        {
            await ImpressaoBusiness.ImprimirEtiqueta(cdEmpresa, cdFilial, cdItem, dtProducao, etiqueta, cdPlataforma, cdBarraPalete);
        }

        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, Etiqueta etiqueta)
        {
            await ImpressaoBusiness.ImprimirEtiqueta(cdBarra, cdPlataforma, etiqueta);
        }

        /// <summary>
        /// Casting null to string makes the compiler pick the business overload that takes a
        /// printer connection string rather than the one taking Etiqueta; an uncast null would
        /// match both and not compile.
        /// </summary>
        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma)
        {
            await ImpressaoBusiness.ImprimirEtiqueta(cdBarra, cdPlataforma, (string)null);
        }
        /// <summary>
        /// A null dsConexaoImpressora reaches the business layer exactly as the two-argument
        /// overload above sends it.
        /// </summary>
        public async Task ImprimirEtiqueta(string cdBarra, int cdPlataforma, string dsConexaoImpressora)
        {
            await ImpressaoBusiness.ImprimirEtiqueta(cdBarra, cdPlataforma, dsConexaoImpressora);
        }

        public async Task ImprimirEtiqueta(List<CodigoBarra> lstCodigoBarra)
        {
            await ImpressaoBusiness.ImprimirEtiqueta(lstCodigoBarra);
        }

        public async Task ImprimirEtiquetaItem(CodigoBarra cb)
        {
            await ImpressaoBusiness.ImprimirEtiquetaItem(cb);
        }

        public async Task ImprimirEtiquetaPaleteInventario(string cdBarra, int cdPlataforma, int cdInventario)
        {
            await ImpressaoBusiness.ImprimirEtiquetaPaleteInventario(cdBarra, cdPlataforma, cdInventario);
        }

        public async Task ImprimirEtiquetaEnderecoPalete(string cdBarra, int cdPlataforma)
        {
            await ImpressaoBusiness.ImprimirEtiquetaEnderecoPalete(cdBarra, cdPlataforma);
        }

        public async Task ImprimirEtiquetaTransformacao(int cdEmpresa, int cdFilial, string cdBarraPalete, int cdMotivo, int cdPlataforma, Etiqueta etiqueta)
        {
            await ImpressaoBusiness.ImprimirEtiquetaTransformacao(cdEmpresa, cdFilial, cdBarraPalete, cdMotivo, cdPlataforma, etiqueta);
        }

        /// <summary>
        /// qtEtiqueta is forwarded unchanged; no range check happens here, so zero or negative
        /// counts reach the business layer as given.
        /// </summary>
        public async Task ImprimirEtiquetaPaleteAgrupador(int cdEmpresa, int cdFilial, int qtEtiqueta, int cdPlataforma, string cdUsuario)
        {
            await ImpressaoBusiness.ImprimirEtiquetaPaleteAgrupador(cdEmpresa, cdFilial, qtEtiqueta, cdPlataforma, cdUsuario);
        }

        public async Task ImprimirEtiquetaInspecao(InspecaoRecebimento inspecaoRecebimento, int cdPlataforma)
        {
            await ImpressaoBusiness.ImprimirEtiquetaInspecao(inspecaoRecebimento, cdPlataforma);
        }
    }
}
