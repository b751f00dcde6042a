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
        ExibirPaletesConferenciaFato
    }
}
