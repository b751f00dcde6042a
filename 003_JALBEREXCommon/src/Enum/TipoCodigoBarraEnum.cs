namespace JALBEREX.Common.Enum
{
    public enum TipoCodigoBarraEnum
    {
        /// <summary>
        /// Zero is the default value of the enum, so an unset or unrecognised barcode type reads as
        /// invalid.
        /// </summary>
        Invalido = 0,
        Palete = 1,
        Caixa = 2,
        PaleteTerceiro = 3,
        CaixaTerceiro = 4,
        PaleteAgrupador = 5
    }
}
