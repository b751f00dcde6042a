/*
 * Settable record contract with no behaviour, made only of get/set properties: integer codes and
 * Id values, a few decimals, and strings for names, servers, database name, database link and
 * connection. No numeric member is nullable, so an unset integer or decimal reads as 0, while
 * unset strings read as null. Whatever consumes the record decides what each value means.
 */
namespace JALBEREX.Common
{
    public interface IFilial
    {
        int CdEmpresa { get; set; }
        int Codigo { get; set; }
        string Nome { get; set; }
        int IdStatus { get; set; }
        string DsServerAplicacao { get; set; }
        string DsServerBaseDados { get; set; }
        string NmBaseDados { get; set; }
        string DsDataBaseLink { get; set; }
        /// <summary>
        /// Typed as a string, like the ConexaoDB element that FilialXML reads.
        /// </summary>
        string DsConexaoDB { get; set; }
        int QtProducaoFutura { get; set; }
        int IdControleMpRG { get; set; }
        int IdControleInsRG { get; set; }
        int IdControleEmbRG { get; set; }
        int IdControleProdRG { get; set; }
        int NrBaseCGC { get; set; }
        int NrEstabFilialCGC { get; set; }
        int NrDigitoEstabFilial { get; set; }
        string DsRazaoSocial { get; set; }
        string NmFantasia { get; set; }
        int NrSIF { get; set; }
        int CdPlantaFabril { get; set; }
        int QtDiasPesoMedioSuino { get; set; }
        /// <summary>
        /// QtPercentualPesoSuino, QtPercentShelfRcb and QtPercentShelfDev are the only decimal
        /// members, so they can hold fractional values that the int members cannot.
        /// </summary>
        decimal QtPercentualPesoSuino { get; set; }
        int IdTipoEstoque { get; set; }
        int QtLoteProducao { get; set; }
        string NmAlternativo { get; set; }
        int CdLocalEstoqueEmbarque { get; set; }
        int CdLocalEstoqueEstornoEmbarque { get; set; }
        int IdControleImagensDB { get; set; }
        int IdDigitacaoCB { get; set; }
        int IdEmbarquePalete { get; set; }
        int QtPosicaoSeparacao { get; set; }
        int IdRegraCD { get; set; }
        int IdFluxoContinuo { get; set; }
        decimal QtPercentShelfRcb { get; set; }
        decimal QtPercentShelfDev { get; set; }
        int IdConferenciaVisual { get; set; }
        int QtTempoConexao { get; set; }
    }
}
