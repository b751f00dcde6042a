using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// A value that a selection inspection item may take.
    /// </summary>
    public class EmbarqueLiberadoItemValor
    {
        [Description("cd_item_inspecao")]
        public int CdItemInspecao { get; set; }

        [Description("ds_valor")]
        public string Descricao { get; set; }

        /// <summary>
        /// Shown in pickers by its description.
        /// </summary>
        public override string ToString()
        {
            return Descricao;
        }
    }
}
