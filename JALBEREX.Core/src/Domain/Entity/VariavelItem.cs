
namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Item-specific value of a label variable. Loaded by column name, not by description.
    /// </summary>
    public class VariavelItem
    {
        public string DsVariavelImpressao { get; set; }

        public string Conteudo { get; set; }
    }
}
