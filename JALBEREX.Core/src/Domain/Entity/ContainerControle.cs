using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or Sets ContainerControle.
    /// </summary>
    public class ContainerControle
    {
        /// <summary>
        /// Gets or Sets CdEmpresa.
        /// </summary>
        public int? CdEmpresa { get; set; }

        /// <summary>
        /// Gets or Sets CdFilial.
        /// </summary>
        public int? CdFilial { get; set; }

        /// <summary>
        /// Gets or Sets CdControle.
        /// </summary>
        public long? CdControle { get; set; }

        /// <summary>
        /// Gets or Sets CdContainer.
        /// </summary>
        public string CdContainer { get; set; }

        /// <summary>
        /// Gets or Sets StatusContainer.
        /// </summary>
        public string StatusContainer { get; set; }

        /// <summary>
        /// Gets or Sets DtEntrada.
        /// </summary>
        public DateTime? DtEntrada { get; set; }

        /// <summary>
        /// Gets or Sets DtSaida.
        /// </summary>
        public DateTime? DtSaida { get; set; }

        /// <summary>
        /// Gets or Sets DtRetiradaArmador.
        /// </summary>
        public DateTime? DtRetiradaArmador { get; set; }

        /// <summary>
        /// Gets or Sets CdLocal.
        /// </summary>
        public int? CdLocal { get; set; }

        /// <summary>
        /// Gets or Sets CdUsuario.
        /// </summary>
        public string CdUsuario { get; set; }

        /// <summary>
        /// Gets or Sets DtAtualizacao.
        /// </summary>
        public DateTime? DtAtualizacao { get; set; }

        /// <summary>
        /// Gets or Sets NmUsuario.
        /// </summary>
        public string NmUsuario { get; set; }

        /// <summary>
        /// Gets or Sets NmLocal.
        /// </summary>
        public string NmLocal { get; set; }

        /// <summary>
        /// Gets or Sets CdPrestadorServicoExp.
        /// </summary>
        public int? CdPrestadorServicoExp { get; set; }

        /// <summary>
        /// Gets or Sets NmPrestadorServicoExp.
        /// </summary>
        public string NmPrestadorServicoExp { get; set; }

        /// <summary>
        /// Gets or Sets DsTempoPosse.
        /// </summary>
        public string DsTempoPosse { get; set; }
    }
}
