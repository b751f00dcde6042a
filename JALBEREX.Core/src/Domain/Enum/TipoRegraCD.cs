namespace JALBEREX.Core.Domain.Enum
{
    /// <summary>
    /// The distribution-centre rule a branch activates (Filial.IdRegraCD, column id_ativa_regras_cd).
    /// </summary>
    public enum TipoRegraCD
    {
        ApenasPaleteriaManual = 1,
        ControleCBeSIsemAgendamento = 2
    }
}
