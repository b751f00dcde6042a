/*
 * Plain data holder for one container temperature reading, without logic.
 */
using System;

namespace JALBEREX.Core.Domain.DTO
{
    public class CntrTemperatuda
    {
        public int CdEmpresa { get; set; }
        public int CdFilial { get; set; }
        public string NrContainer { get; set; }
        /// <summary>
        /// Both decimals are nullable, so an absent reading stays null rather than zero.
        /// </summary>
        public decimal? QtTemperatura { get; set; }
        public DateTime? DtMedicao { get; set; }
        public string DsObservacao { get; set; }
        public string CdUsuario { get; set; }
        public int CdControle { get; set; }
        public decimal? QtSetPoint { get; set; }
    }
}
