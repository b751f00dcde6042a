using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Physical storage place (chamber) of a branch.
    /// </summary>
    public class EstocagemFisica : IEstocagemFisica
    {
        [Description("cd_local_estocagem")]
        public int Codigo { get; set; }

        [Description("ds_local_estocagem")]
        public string Descricao { get; set; }

        [Description("id_mostrar_bip_endereco")]
        public bool IdMostrarBipEndereco { get; set; }

        /// <summary>
        /// Shown in pickers as "code - description".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0:0} - {1}", Codigo, Descricao);
        }
    }
}
