using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Descriptions come from the JALBEREX.Common attribute. NaoDefinido = 0 is the default.
    /// </summary>
    public enum OrigemEstoqueEnum
    {
        /// <summary> Origem do estoque não definida </summary>
        [Description("Não definido")]
        NaoDefinido = 0,

        /// <summary> Origem do estoque definida como transformação de item </summary>
        [Description("Transformação de item")]
        TransformacaoItem = 1
    }
}
