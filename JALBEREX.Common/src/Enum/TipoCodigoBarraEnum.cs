/*
 * Barcode kinds stored as integer codes 0 to 18, where some names are aliases of existing values.
 */
namespace JALBEREX.Common.Enum
{
    public enum TipoCodigoBarraEnum
    {
        Invalido = 0,
        Palete = 1,
        Caixa = 2,
        PaleteTerceiro = 3,
        CaixaTerceiro = 4,
        PaleteAgrupador = 5,
        /// <summary>
        /// Alias of Invalido, so both names share value 0 and compare equal.
        /// </summary>
        Nenhum = Invalido,
        PALETE = Palete,
        Sequencial = 6,
        Generico = 7,
        Entrada = 8,
        Leitura = 9,
        Logistica = 10,
        REC_PALETE = 11,
        Exclusivo = 12,
        Todos = 13,
        Any = 14,
        OPT = 15,
        Item = 16,
        TRANSFERENCIA = 17,
        Romaneio = 18
    }
}
