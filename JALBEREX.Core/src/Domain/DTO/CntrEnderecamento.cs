/*
 * Plain data holder pairing a container with a position; it has no logic.
 */
using System;

namespace JALBEREX.Core.Domain.DTO
{
    public class CntrEnderecamento
    {
        public int CdEmpresa { get; set; }
        public int CdFilial { get; set; }
        public string NrContainer { get; set; }
        public int CdPosicao { get; set; }
        /// <summary>
        /// Nullable, so a missing time stays null, not DateTime.MinValue.
        /// </summary>
        public DateTime? DtEnderecamento { get; set; }
        public string DsObservacao { get; set; }
        public string CdUsuario { get; set; }
        public int CdControle { get; set; }
    }
}
