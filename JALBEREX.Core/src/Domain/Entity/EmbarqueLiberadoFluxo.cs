using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Inspection flow of shipment release; IdStatus 1 is an active flow.
    /// </summary>
    public class EmbarqueLiberadoFluxo
    {
        [Description("cd_fluxo")]
        public int Codigo { get; set; }

        [Description("ds_fluxo")]
        public string Descricao { get; set; }

        [Description("id_status")]
        public int IdStatus { get; set; }

        /// <summary>
        /// Shown in pickers by its description.
        /// </summary>
        public override string ToString()
        {
            return Descricao;
        }
    }
}
