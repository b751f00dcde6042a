/*
 * Holds one inspection record as plain settable properties with no logic of its own, each tagged
 * through DescriptionAttribute from JALBEREX.Common with a lowercase name string.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class DadosInspecao
    {
        [DescriptionAttribute("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        /// <summary>
        /// The DateTime properties aren't nullable, so one that is never set reads as
        /// DateTime.MinValue, not null.
        /// </summary>
        [DescriptionAttribute("dt_inicio_carga")]
        public DateTime DtInicioCarga { get; set; }

        [DescriptionAttribute("dt_fim_carga")]
        public DateTime DtFimCarga { get; set; }

        /// <summary>
        /// The tag string doesn't always follow the property name: NrContainer carries
        /// ds_container, and IdStatus, DsStatus and DsPlaca carry id_situacao, rv_abbreviation and
        /// cd_placa_veiculo.
        /// </summary>
        [DescriptionAttribute("ds_container")]
        public string NrContainer { get; set; }

        [DescriptionAttribute("ds_lacre_sif")]
        public string DsLacre { get; set; }

        [DescriptionAttribute("id_situacao")]
        public int IdStatus { get; set; }

        [DescriptionAttribute("rv_abbreviation")]
        public string DsStatus { get; set; }

        [DescriptionAttribute("cd_usuario")]
        public string CdUsuario { get; set; }

        [DescriptionAttribute("dt_atualizacao")]
        public DateTime DtAtualizacao { get; set; }

        [DescriptionAttribute("nm_usuario")]
        public string NmUsuario { get; set; }

        [DescriptionAttribute("dt_inicio_inspecao")]
        public DateTime DtInicioInspecao { get; set; }

        [DescriptionAttribute("dt_fim_inspecao")]
        public DateTime DtFimInspecao { get; set; }

        [DescriptionAttribute("cd_placa_veiculo")]
        public string DsPlaca { get; set; }
    }
}
