/*
 * Defines loading status codes, each carrying a Description text. Most values are explicit and
 * leave gaps. Each implicit run counts on from the member just before it in declaration order, not
 * from the largest value.
 */
using System.ComponentModel;

namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Implicit members follow the last explicit value. For example, Liberado = 1, Finalizado = 5,
    /// FaturadoParcial = 6, Faturado = 7; AprovadoCCME = 10 through PesagemReprovadaSNAC = 14;
    /// LiberadoOperacao = 52 through ConferenciaFinalizada = 54. StatusItemCarregamentoEnum reuses
    /// FaturadoParcial and Faturado, so changing either shifts it too.
    /// </summary>
    public enum StatusCarregamentoEnum
    {
        [Description("Todos")]
        Todos = -1,

        [Description("Não Liberado")]
        NaoLiberado = 0,

        [Description("Liberado")]
        Liberado,

        /// <summary>
        /// Carregando = 4 leaves 2 and 3 unused.
        /// </summary>
        [Description("Carregando")]
        Carregando = 4,

        [Description("Finalizado")]
        Finalizado,

        [Description("Faturado Parcial")]
        FaturadoParcial,

        [Description("Faturado")]
        Faturado,

        /// <summary>
        /// Explicit 9 leaves 8 unused.
        /// </summary>
        [Description("Aguardando Aprovação CCME")]
        AguardandoAprovacaoCCME = 9,

        [Description("Aprovado CCME")]
        AprovadoCCME,

        [Description("Liberado pesagem SNAC")]
        LiberadoPesagemSNAC,

        [Description("Aguardando Faturamento")]
        AguardandoFaturamneto,

        [Description("Aguardando aprovação pesagem SNAC")]
        AguardandoAprovacaoPesagemSNAC,

        [Description("Pesagem reprovada SNAC")]
        PesagemReprovadaSNAC,

        /// <summary>
        /// Jumps to 51. The codes 52 to 54 and 97 to 99 below match the numbers
        /// StatusRecebimentoEnum uses for its conference and cancellation stages.
        /// </summary>
        [Description("Aguardando Liberação Qualidade")]
        AguardandoQualidade = 51,

        [Description("Liberado para Operação")]
        LiberadoOperacao,

        [Description("Conferência Iniciada")]
        ConferenciaIniciada,
        
        [Description("Conferência Finalizada")]
        ConferenciaFinalizada,

        [Description("Aguardando Pesagem JALBEREX")]
        AguardandoPesagemJALBEREX = 88,

        [Description("Pesagem Reprovada JALBEREX")]
        PesagemReprovadaJALBEREX = 89,

        [Description("Cancelamento NF")]
        CancelamentoNF = 96,

        [Description("Em Cancelamento")]
        EmCancelamento = 97,

        [Description("Interrompido")]
        Interrompido = 98,

        [Description("Cancelado")]
        Cancelado = 99,
        /// <summary>
        /// Transmitido = 15 picks up right after PesagemReprovadaSNAC = 14, so this run fills 15 to
        /// 22. An implicit member added after PesagemReprovadaSNAC would also get 15 and become an
        /// alias of Transmitido.
        /// </summary>
        [Description("Transmitido")]
        Transmitido = 15,
        [Description("Recebimento Iniciado")]
        Recebimento_Iniciado,
        [Description("Recebimento Parcial Caixa")]
        Recebimento_Parcial_Caixa,
        [Description("Paletizar Iniciado")]
        Paletizar_Iniciado,
        [Description("Parcial Recebimento Etiqueta")]
        Parcial_Recebimento_Etiqueta,
        [Description("Parcial Paletizar Etiqueta")]
        Parcial_Paletizar_Etiqueta,
        [Description("Recebimento Caixas Avulsas")]
        Recebimento_Caixas_Avulsas,
        /// <summary>
        /// Aguardando_Picking is 22, so a member appended after it would get 23.
        /// </summary>
        [Description("Aguardando Picking")]
        Aguardando_Picking
    }
}
