/*
 * Lists the follow-up actions a result can carry, numbered from Nenhuma = 0 to VoltarStart = 32,
 * followed by four aliases that add no new numbers.
 */
namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// Follow-up actions returned to the caller. The values are implicit from 0, so inserting a
    /// member shifts every later value.
    /// </summary>
    public enum AcaoRetornoEnum
    {
        Nenhuma,
        EstornarEnderecamento,
        CriarItemPalete,
        IncluirPaleteDinamico,
        CompletarPalete,
        ExibirDadosPalete,
        ImpirmirEtiqueta,
        ApontarProducao,
        InformarLocalEstoque,
        AlterarLocalEstoque,
        FecharImprimirPalete,
        AtualizarImprimirPalete,
        RecuperarEstoqueMatriz,
        EfetuarPicking,
        TransferirVolumeSemReserva,
        AtualizarReserva,
        ExibirPaletesConferenciaFato,
        FechaPalete,
        AtualizarPesoPalete,
        ConfirmacaoOrdemCarregamento,
        CriarPaleteFisico,
        FecharWindow,
        ImprimirPalete,
        LocalEstoqueDestinoPalete,
        LocalEstoqueInformarParaPalete,
        Manter,
        PaleteCompleto,
        PickingPorOrdemCarregamento,
        RemoverExcedenteCarretaInteira,
        RemoverExcedenteOC,
        Sucesso,
        VoltarFechamentoPalete,
        VoltarStart,
        /// <summary>
        /// The aliases reuse existing values: Nenhum and Nothing are 0, ApontarProdução is 7 and
        /// FecharPalete is 17. They compare equal to their targets, and ToString on a shared value
        /// may give either name.
        /// </summary>
        Nenhum = Nenhuma,
        Nothing = Nenhuma,
        ApontarProdução = ApontarProducao,
        FecharPalete = FechaPalete
    }
}
