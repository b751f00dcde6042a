/*
 * A flat record for one entry on the operations panel. It holds company and branch, the entry
 * sequence, status and timestamps, process and step, positions, carrier, driver, vehicle plates,
 * container, orders and deadlines, plus ready-made description and time strings. Most properties
 * are nullable so that an absent value stays null rather than becoming zero. Two computed
 * properties join the split CPF and CNPJ parts into one document number, and split a document
 * number back into its parts when assigned.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Each property carries a Description name that matches the property name exactly, unlike the
    /// snake_case names used on Palete.
    /// </summary>
    public class PainelOperacao
    {
        #region Encapsulamento

        [Description("CdEmpresa")]
        public int? CdEmpresa { get; set; }

        [Description("CdFilial")]
        public int? CdFilial { get; set; }

        [Description("SqEntrada")]
        public long? SqEntrada { get; set; }

        [Description("IdSituacao")]
        public int? IdSituacao { get; set; }

        [Description("DtCriacao")]
        public DateTime? DtCriacao { get; set; }

        [Description("CdUsuario")]
        public string CdUsuario { get; set; }

        [Description("CdPrograma")]
        public string CdPrograma { get; set; }

        [Description("DtAtualizacao")]
        public DateTime? DtAtualizacao { get; set; }

        [Description("DtAgendamento")]
        public DateTime? DtAgendamento { get; set; }

        [Description("DtEntrada")]
        public DateTime? DtEntrada { get; set; }

        [Description("DtSaida")]
        public DateTime? DtSaida { get; set; }

        [Description("DtInicioEtapa")]
        public DateTime? DtInicioEtapa { get; set; }

        [Description("DtPlanejamentoOperacao")]
        public DateTime? DtPlanejamentoOperacao { get; set; }

        [Description("CdProcessoOrigem")]
        public long? CdProcessoOrigem { get; set; }

        [Description("CdViagemDsbLpe")]
        public long? CdViagemDsbLpe { get; set; }

        /// <summary>
        /// CdProcesso and CdEtapa pair with DsProcesso and DsEtapa further down, which hold their
        /// text descriptions.
        /// </summary>
        [Description("CdProcesso")]
        public int? CdProcesso { get; set; }

        [Description("CdEtapa")]
        public int? CdEtapa { get; set; }

        [Description("CdPosicaoAnterior")]
        public int? CdPosicaoAnterior { get; set; }

        [Description("CdPosicaoDestino")]
        public int? CdPosicaoDestino { get; set; }

        [Description("IdPrioridade")]
        public int? IdPrioridade { get; set; }

        /// <summary>
        /// The carrier's CNPJ is held in three parts: base, establishment and check digit.
        /// NrCnpjTransportador combines and splits them.
        /// </summary>
        [Description("CdBaseTransportador")]
        public long? CdBaseTransportador { get; set; }

        [Description("CdEstabTransportador")]
        public int? CdEstabTransportador { get; set; }

        [Description("NrDigitoTransportador")]
        public int? NrDigitoTransportador { get; set; }

        [Description("NmTransportador")]
        public string NmTransportador { get; set; }

        /// <summary>
        /// The driver's CPF is held as a base number plus a separate check digit. NrCpfMotorista
        /// combines and splits them.
        /// </summary>
        [Description("CdMotorista")]
        public long? CdMotorista { get; set; }

        [Description("NrDigitoMotorista")]
        public int? NrDigitoMotorista { get; set; }

        [Description("NmMotorista")]
        public string NmMotorista { get; set; }

        [Description("DsPlacaCavalo")]
        public string DsPlacaCavalo { get; set; }

        [Description("DsPlacaCarreta")]
        public string DsPlacaCarreta { get; set; }

        [Description("CdContainer")]
        public string CdContainer { get; set; }

        [Description("CdOrdemCgt")]
        public long? CdOrdemCgt { get; set; }

        [Description("NrCSI")]
        public string NrCSI { get; set; }

        [Description("QtPesoDocumento")]
        public decimal? QtPesoDocumento { get; set; }

        [Description("CdPrestadorServicoExp")]
        public int? CdPrestadorServicoExp { get; set; }

        [Description("DtDeadlineGate")]
        public DateTime? DtDeadlineGate { get; set; }

        [Description("DtDeadlineDraft")]
        public DateTime? DtDeadlineDraft { get; set; }

        [Description("DsPendencias")]
        public string DsPendencias { get; set; }

        [Description("DsSituacao")]
        public string DsSituacao { get; set; }

        [Description("DsProcesso")]
        public string DsProcesso { get; set; }

        [Description("DsEtapa")]
        public string DsEtapa { get; set; }

        [Description("NmUsuario")]
        public string NmUsuario { get; set; }

        [Description("DsPosicaoDestino")]
        public string DsPosicaoDestino { get; set; }

        /// <summary>
        /// Non-nullable, unlike most fields here, so an unset value reads as 0 rather than null.
        /// </summary>
        [Description("IdTipoPosicao")]
        public int IdTipoPosicao { get; set; }

        [Description("DsTempoEtapa")]
        public string DsTempoEtapa { get; set; }

        [Description("DsTempoProcesso")]
        public string DsTempoProcesso { get; set; }

        /// <summary>
        /// Non-nullable int, so a missing value becomes 0. DsTempoPermanencia carries the matching
        /// text.
        /// </summary>
        [Description("IdTempoPermanencia")]
        public int IdTempoPermanencia { get; set; }

        [Description("DsTempoPermanencia")]
        public string DsTempoPermanencia { get; set; }

        [Description("DsSituacaoOC")]
        public string DsSituacaoOC { get; set; }

        [Description("CdProcessoGerencial")]
        public string CdProcessoGerencial { get; set; }

        [Description("CdOrdemOrigem")]
        public long? CdOrdemOrigem { get; set; }

        [Description("DsFilialOrigem")]
        public string DsFilialOrigem { get; set; }

        /// <summary>
        /// Non-nullable decimal, so an unset percentage reads as 0.
        /// </summary>
        [Description("QtPercCargaBaixada")]
        public decimal QtPercCargaBaixada { get; set; }

        [Description("NmPrestadorServicoExp")]
        public string NmPrestadorServicoExp { get; set; }

        [Description("DsEtapaBloqueada")]
        public string DsEtapaBloqueada { get; set; }

        [Description("CdRegra")]
        public int? CdRegra { get; set; }
        #endregion

        #region Metodos

        public string NrCpfMotorista
        {
            get
            {
                // Returns an empty string unless both parts are present. The base is written with
                // no padding and the digit is padded to two places. For example, base 123456789
                // with digit 5 gives "12345678905".
                return CdMotorista != null && NrDigitoMotorista != null ?
                    CdMotorista.ToString() + NrDigitoMotorista.Value.ToString("00") :
                                string.Empty;
            }
            set
            {
                // All parsing of the incoming string is left to Cpf. Its base and digit overwrite
                // both stored parts at once, so the getter returns the recombined value.
                Cpf _cpfMotorista = new Cpf(value);
                CdMotorista = _cpfMotorista.NrBase;
                NrDigitoMotorista = _cpfMotorista.NrDigito;
            }
        }

        public string NrCnpjTransportador
        {
            get
            {
                // Returns an empty string unless all three parts are present. The base is
                // unpadded, the establishment is padded to four digits and the check digit to two.
                // For example, base 12345678, establishment 1 and digit 95 give "12345678000195".
                return CdBaseTransportador != null && CdEstabTransportador != null && NrDigitoTransportador != null ?
                    CdBaseTransportador.ToString() + CdEstabTransportador.Value.ToString("0000") + NrDigitoTransportador.Value.ToString("00") :
                    string.Empty;
            }
            set
            {
                // Cnpj does the splitting. All three stored parts are replaced together, so a
                // partial assignment cannot leave old and new parts mixed.
                Cnpj _cnpjTransp = new Cnpj(value);
                CdBaseTransportador = _cnpjTransp.CdBase;
                CdEstabTransportador = _cnpjTransp.CdEstab;
                NrDigitoTransportador = _cnpjTransp.NrDigito;
            }
        }

        #endregion
    }
}
