/*
 * Settable record contract of integer codes, strings and flags. CdSubLocalEstoque is its only
 * nullable member, so every other integer reads 0 when unset. IdTipoMovimento is an int but
 * IdTipoMovimentacao is a string, so the two cannot be compared directly.
 */
namespace JALBEREX.Common
{
    public interface IMotivoMovimento
    {
        int Codigo { get; set; }
        string Descricao { get; set; }
        int IdStatusMotivo { get; set; }
        int IdTipoMovimento { get; set; }
        int CdOperacaoEstoque { get; set; }
        string IdTipoMovimentacao { get; set; }
        int IdStatusVolume { get; set; }
        string CdUsuario { get; set; }
        string DsObservacao { get; set; }
        int IdMovimentaEstoque { get; set; }
        int CdLocalEstoqueOrigem { get; set; }
        int CdLocalEstoqueDestino { get; set; }
        int? CdSubLocalEstoque { get; set; }
        int CdLocalSequestroOrg { get; set; }
        int CdLocalSequestroDst { get; set; }
        int CdItemOri { get; set; }
    }
}
