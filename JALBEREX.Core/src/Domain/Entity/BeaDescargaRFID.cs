using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Each property carries a Description attribute naming its column, so renaming a property is
    /// harmless but changing the Description string changes which column it maps to.
    /// </summary>
    public class BeaDescargaRFID
    {
        /// <summary>
        /// Código da Empresa
        /// </summary>
        [Description("CD_EMPRESA")]
        public int CodigoEmpresa { get; set; }

        /// <summary>
        /// Código da Filial
        /// </summary> 
        [Description("CD_FILIAL")]
        public int CodigoFilial { get; set; }

        /// <summary>
        /// Código da Viagem de Transporte
        /// </summary> 
        [Description("CD_VIAGEM_TRANSPORTE")]
        public int CodigoViagemTransporte { get; set; }

        /// <summary>
        /// DT_HORA_ENTRADA
        /// </summary> 
        [Description("DT_HORA_ENTRADA")]
        public DateTime? DtHoraEntrada { get; set; }

        /// <summary>
        /// CD_RFID
        /// </summary> 
        [Description("CD_RFID")]
        public string CdRFID { get; set; }

        /// <summary>
        /// CD_PROGRAMA
        /// </summary> 
        [Description("CD_PROGRAMA")]
        public string CdPrograma { get; set; }

        /// <summary>
        /// CD_USUARIO
        /// </summary> 
        [Description("CD_USUARIO")]
        public string CdUsuario { get; set; }
    }
}
