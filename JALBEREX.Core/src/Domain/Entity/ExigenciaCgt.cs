/*
 * Records, per loading order, a set of requirement flags as int values, each paired with a
 * nullable ...Real counterpart. It also keeps a QtTermolog pair, two free-text observations, and
 * an update stamp with a user. The plain flags always hold a number, but the Real counterparts can
 * stay null, so code reading them must handle null. QtMaxTermolog is the only property that adds
 * logic on top of the stored values.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class ExigenciaCgt
    {
        [Description("OrdemCgt")]
        public int CdOrdemCgt { get; set; }
        [Description("IdEtiquetaExtra")]
        public int IdEtiquetaExtra { get; set; }
        [Description("IdEtiquetaExtraReal")]
        public int? IdEtiquetaExtraReal { get; set; }
        [Description("IdPaletizar")]
        public int IdPaletizar { get; set; }
        [Description("IdPaletizarReal")]
        public int? IdPaletizarReal { get; set; }
        [Description("IdProbe")]
        public int IdProbe { get; set; }
        [Description("IdProbeReal")]
        public int? IdProbeReal { get; set; }
        [Description("IdPklConsolidado")]
        public int IdPklConsolidado { get; set; }
        [Description("IdPklConsolidadoReal")]
        public int? IdPklConsolidadoReal { get; set; }
        [Description("IdGenset")]
        public int IdGenset { get; set; }
        [Description("IdGensetReal")]
        public int? IdGensetReal { get; set; }
        [Description("IdPalletFumigado")]
        public int IdPalletFumigado { get; set; }
        [Description("IdPalletFumigadoReal")]
        public int? IdPalletFumigadoReal { get; set; }
        [Description("IdInspecao")]
        public int IdInspecao { get; set; }
        [Description("IdInspecaoReal")]
        public int? IdInspecaoReal { get; set; }
        [Description("IdAmostraPorta")]
        public int IdAmostraPorta { get; set; }
        [Description("IdAmostraPortaReal")]
        public int? IdAmostraPortaReal { get; set; }
        [Description("IdTaraBaixa")]
        public int IdTaraBaixa { get; set; }
        [Description("IdTaraBaixaReal")]
        public int? IdTaraBaixaReal { get; set; }
        [Description("IdFotoCgt")]
        public int IdFotoCgt { get; set; }
        [Description("IdFotoCgtReal")]
        public int? IdFotoCgtReal { get; set; }
        [Description("QtTermolog")]
        public int? QtTermolog { get; set; }
        [Description("QtTermologReal")]
        public int? QtTermologReal { get; set; }
        [Description("DsObservacaoOc")]
        public string DsObservacaoOc { get; set; }
        [Description("DsObservacaoArmazem")]
        public string DsObservacaoArmazem { get; set; }
        [Description("DtAtualizacao")]
        public DateTime? DtAtualizacao { get; set; }
        [Description("CdUsuario")]
        public string CdUsuario { get; set; }

        /// <summary>
        /// Returns QtTermolog when it exceeds 3 and otherwise 3, so the result is never below 3: 5
        /// gives 5, while 3 or 2 give 3. A null QtTermolog makes the lifted comparison false and
        /// also yields 3, so .Value is only reached when a value exists.
        /// </summary>
        public int QtMaxTermolog => (QtTermolog > 3) ? QtTermolog.Value : 3;
    }
}
