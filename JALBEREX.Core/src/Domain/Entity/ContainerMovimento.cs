/*
 * Holds one container movement as a flat record: key fields, gate, ship and port data, carrier and
 * driver, seals, weights, and display names next to their codes, plus the container's general data
 * in Container. Almost every value is nullable, so an unfilled field stays null; only IdUltimo and
 * DtAtualizacao are plain value types. The two computed properties rebuild full document numbers
 * from stored parts and return an empty string when any part is missing.
 */
#region

using System;

#endregion

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    ///     Item referente ao movimento do container.
    /// </summary>
    public class ContainerMovimento
    {
        /// <summary>
        ///     Chave primaria
        /// </summary>
        public int? CdEmpresa { get; set; }

        /// <summary>
        ///     Chave primaria
        /// </summary>
        public int? CdFilial { get; set; }

        /// <summary>
        ///     Chave primaria
        /// </summary>
        public long? CdMovimento { get; set; }

        /// <summary>
        ///     Chave primaria
        /// </summary>
        public long? CdControle { get; set; }

        /// <summary>
        ///     Código do Container.
        /// </summary>
        public string CdContainer { get; set; }

        /// <summary>
        ///     Origem do container: EDI ou CTM.
        /// </summary>
        public string Origem { get; set; }

        /// <summary>
        /// Codes from here on are nullable, so a code that was never filled reads as null rather
        /// than zero.
        /// </summary>
        public int? CdOperacao { get; set; }
        public int? CdTipoMovimento { get; set; }
        public int? CdNavio { get; set; }
        public DateTime? DtDeadlineGate { get; set; }
        public int? IdSituacaoContainer { get; set; }
        public string NrBooking { get; set; }
        public string NrCSI { get; set; }
        public int? CdPortoOrigem { get; set; }
        public int? CdPaisDestino { get; set; }
        public int? CdPrestadorServicoExp { get; set; }
        public int? CdPortoDestino { get; set; }
        public long? CdBaseTransportador { get; set; }
        public int? CdEstabTransportador { get; set; }
        public int? NrDigitoTransportador { get; set; }
        public string NmTransportador { get; set; }
        public long? CdMotorista { get; set; }
        public int? NrDigitoMotorista { get; set; }
        public string NmMotorista { get; set; }
        public string DsPlacaCavalo { get; set; }
        public string DsPlacaCarreta { get; set; }
        public long? NrNotaFiscal { get; set; }
        public string NrLacreArmador { get; set; }
        public string NrLacreSIF { get; set; }
        public string DsInvoice { get; set; }
        public int? CdMercadoria { get; set; }
        public decimal? NrTemperatura { get; set; }
        public decimal? QtTara { get; set; }
        public decimal? QtPesoLiquido { get; set; }
        public decimal? QtPesoBruto { get; set; }
        /// <summary>
        /// Not nullable, so an unset value reads as 0.
        /// </summary>
        public int IdUltimo { get; set; }
        public string DsObservacao { get; set; }
        public long? CdOrdemCgt { get; set; }
        public DateTime? DtMovimento { get; set; }
        public string CdUsuario { get; set; }
        /// <summary>
        /// Not nullable: when unset it holds DateTime.MinValue.
        /// </summary>
        public DateTime DtAtualizacao { get; set; }
        public string StatusContainer { get; set; }
        public string NmUsuario { get; set; }
        public string NmOperacao { get; set; }
        public string NmTipoMovimento { get; set; }
        public string DsTipoContainer { get; set; }
        public string DsSituacaoContainer { get; set; }
        public int? CdEstocagemPosicao { get; set; }
        public string CdBarraPosicao { get; set; }
        public string DsEndereco { get; set; }
        public string NmPrestadorServicoExp { get; set; }
        public string NmNavio { get; set; }
        public string NmPaisDestino { get; set; }
        public string NmPortoDestino { get; set; }

        /// <summary>
        /// Joins the driver code, written with no padding, and the check digit padded to two
        /// places; e.g. CdMotorista 123456789 and NrDigitoMotorista 5 give "12345678905". If either
        /// part is null the result is an empty string, never null.
        /// </summary>
        public string NrCpfMotorista => CdMotorista.HasValue && NrDigitoMotorista.HasValue
            ? $"{CdMotorista.ToString()}{NrDigitoMotorista.Value:00}"
            : string.Empty;

        /// <summary>
        /// Builds the carrier number from the base, written with no padding, the establishment
        /// padded to four digits and the check digit padded to two; e.g. 12345678, 1 and 95 give
        /// "12345678000195". Any null part gives an empty string.
        /// </summary>
        public string NrCnpjTransportador => CdBaseTransportador.HasValue && CdEstabTransportador.HasValue &&
                                             NrDigitoTransportador.HasValue
            ? $"{CdBaseTransportador.ToString()}{CdEstabTransportador.Value:0000}{NrDigitoTransportador.Value:00}"
            : string.Empty;

        /// <summary>
        /// These three dates are nullable and stay null until set.
        /// </summary>
        public DateTime? DtEntradaFilial { get; set; }
        public DateTime? DtSaidaFilial { get; set; }
        public DateTime? DtRetiradaArmador { get; set; }

        /// <summary>
        ///     Informações gerais do container
        /// </summary>
        public CadastroContainer Container { get; set; }
    }
}
