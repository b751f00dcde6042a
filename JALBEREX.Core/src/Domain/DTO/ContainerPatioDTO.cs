/*
 * Plain data record that flattens one container's yard state: dates, owner, status codes, storage
 * address and latest temperature, with most codes paired with a description string. It has no
 * logic.
 */
using JALBEREX.Core.Domain.Entity;
using System;

namespace JALBEREX.Core.Domain.DTO
{
    public class ContainerPatioDTO
    {
        public int CdControle { get; set; }
        public string NrContainer { get; set; }
        public DateTime? DtColeta { get; set; }
        /// <summary>
        /// QtDiasPatio and QtDiasPosse are non-nullable ints, so an unset value reads as 0;
        /// QtTempoPosse is a string, not a number.
        /// </summary>
        public int QtDiasPatio { get; set; }
        public int QtDiasPosse { get; set; }
        public string QtTempoPosse { get; set; }
        public int? CdArmador { get; set; }
        public string DsArmador { get; set; }
        public DateTime? DtBaixa { get; set; }
        public string DsTipoLocal { get; set; }
        public int? CdEmpresa { get; set; }
        public int? CdFilial { get; set; }
        public string DsLocal { get; set; }
        public int? IdStatusContainer { get; set; }
        public string DsStatusContainer { get; set; }
        public int? IdSituacaoContainer { get; set; }
        public string DsSituacaoContainer { get; set; }
        public int? IdStatusOC { get; set; }
        public string DsStatusOC { get; set; }
        public int? CdOrdemCgt { get; set; }
        public int? IdTipoContainer { get; set; }
        public string DsTipoContainer { get; set; }
        public string DsPlacaVeiculo { get; set; }
        /// <summary>
        /// DtAtualizacao is the only non-nullable DateTime here, so an unset value is
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime DtAtualizacao { get; set; }
        public int? CdLocalEstocagem { get; set; }
        public string DsLocalEstocagem { get; set; }
        /// <summary>
        /// The address is listed as rua, then box, then posição, each with a nullable code, a
        /// description and a sigla.
        /// </summary>
        public int? CdRua { get; set; }
        public string DsRua { get; set; }
        public string DsSiglaRua { get; set; }
        public int? CdBox { get; set; }
        public string DsBox { get; set; }
        public string DsSiglaBox { get; set; }
        public int? CdPosicao { get; set; }
        public string DsPosicao { get; set; }
        public string DsSiglaPosicao { get; set; }
        public string CdBarraPosicao { get; set; }
        public string DsObsEnderecamento { get; set; }
        public decimal? QtSetPoint { get; set; }
        public decimal? QtTemperatura { get; set; }
        public string DsObsTemperatura { get; set; }
    }
}
