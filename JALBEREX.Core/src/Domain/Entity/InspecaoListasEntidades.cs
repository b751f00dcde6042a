/*
 * Bundles the separate lists of inspection data (inspections, criteria, results, samples, lots,
 * attachments, analyses, silos, production sites, processes, businesses and RefCodes entries) with
 * one sync timestamp, so they can be handed around as one object.
 */
using System;
using System.Collections.Generic;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoListasEntidades
    {
        /// <summary>
        /// Every list starts empty rather than null, so callers can Add or loop at once; the
        /// setters are public, though, and can still replace a list with null.
        /// </summary>
        public InspecaoListasEntidades()
        {
            Inspecoes = new List<InspecaoRecebimento>();
            Criterios = new List<InspecaoRecebimentoCriterios>();
            Resultados = new List<InspecaoCriterioResultado>();
            Amostras = new List<InspecaoItemAmostragem>();
            Lotes = new List<InspecaoRecebimentoLotes>();
            Anexos = new List<InspecaoRecebimentoAnexos>();
            Analises = new List<InspecaoRecebimentoAnalises>();
            Silos = new List<InspecaoSilo>();
            LocaisProducao = new List<InspecaoLocalProducao>();
            Processos = new List<InspecaoProcesso>();
            Negocios = new List<InspecaoNegocio>();
            CriteriosHabilitaDt = new List<RefCodes>();
        }

        public List<InspecaoRecebimento> Inspecoes { get; set; }
        public List<InspecaoRecebimentoCriterios> Criterios { get; set; }
        public List<InspecaoCriterioResultado> Resultados { get; set; }
        public List<InspecaoItemAmostragem> Amostras { get; set; }
        public List<InspecaoRecebimentoLotes> Lotes { get; set; }
        public List<InspecaoRecebimentoAnalises> Analises { get; set; }
        public List<InspecaoRecebimentoAnexos> Anexos { get; set; }
        public List<InspecaoSilo> Silos { get; set; }
        public List<InspecaoLocalProducao> LocaisProducao { get; set; }
        public List<InspecaoProcesso> Processos { get; set; }
        public List<InspecaoNegocio> Negocios { get; set; }
        /// <summary>
        /// Not set by the constructor, so it stays DateTime.MinValue until assigned.
        /// </summary>
        public DateTime DtSincronizacao { get; set; }
        /// <summary>
        /// Holds RefCodes entries in their own list, apart from the inspection criteria in
        /// Criteria.
        /// </summary>
        public List<RefCodes> CriteriosHabilitaDt { get; set; }
    }

}
