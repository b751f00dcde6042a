/*
 * Lists the integration states of an inspection, each with a Description text for display, and
 * gives some states second names.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Integration states with explicit values 0 to 11. Descriptions name the system where each
    /// state applies.
    /// </summary>
    public enum StatusIntegracaoInspecao
    {
        [Description("Pendente SNAC")]
        Pendente = 0,

        [Description("Liberado para JALBEREX")]
        LiberadaJALBEREX = 1,

        [Description("Integrado no JALBEREX")]
        LiberadaTablet = 2,

        [Description("Integrado base Local")]
        IntegradoBaseLocal = 3,

        [Description("Cancelado no JALBEREX")]
        Cancelada = 4,

        [Description("Finalizado no JALBEREX")]
        Finalizado = 5,

        [Description("Integrado no SNAC")]
        Integrado = 6,

        [Description("Erro no JALBEREX")]
        ErroJALBEREX = 7,

        [Description("Expurgo no JALBEREX")]
        ExpurgoJALBEREX = 8,

        [Description("Processando no JALBEREX")]
        Processando = 9,

        /// <summary>
        /// The member name contains non-ASCII characters.
        /// </summary>
        [Description("Integração Descartada - SNAC")]
        IntegraçãoDescartadaSNAC = 10,

        [Description("Não Sincronizada")]
        NaoSincronizada = 11,
        /// <summary>
        /// The last five members are aliases that share a value with an earlier member, so they
        /// compare equal to it. Enum.ToString or GetName for a shared value may return either name.
        /// </summary>
        AguardandoIntegracao = NaoSincronizada,
        IntegracaoNaoAtualizada = ErroJALBEREX,
        /// <summary>
        /// Error and IntegracaoNaoAtualizada both equal ErroJALBEREX (7), Generate equals
        /// LiberadaJALBEREX (1), and AguardandoIntegracao and Overwrite equal NaoSincronizada (11).
        /// </summary>
        Error = ErroJALBEREX,
        Generate = LiberadaJALBEREX,
        Overwrite = NaoSincronizada
    }
}
