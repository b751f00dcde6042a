using JALBEREX.Common;
using System;
using System.ComponentModel.DataAnnotations;

namespace JALBEREX.Core.Enum
{
    /// <summary>
    /// Enum que contem os tipos etiquetas PSC
    /// *******************************************
    /// -> NAO MODIFICAR ORDEM DOS ITENS NO ENUM!!!
    /// *******************************************
    /// </summary>
    public enum TipoEtiquetaEnum
    {
        /// <summary>
        /// Values after Primaria = 3 are implicit (EAN = 4 through Adicional = 18), so the order
        /// fixes the codes.
        /// </summary>
        [Description("Não setado")]
        Nenhum = 0,

        [Description("Palete")]
        Palete = 1,

        [Description("Caixa")]
        Caixa = 2,

        [Description("Primária")]
        Primaria = 3,

        /// <summary>
        /// EAN is described as "Sequencial".
        /// </summary>
        [Description("Sequencial")]
        EAN,

        [Description("Pedido")]
        Pedido,

        [Description("Endereçamento")]
        Enderecamento,

        [Description("Cartão Palete")]
        CartaoPalete,

        [Description("Vidojet")]
        Videojet,

        /// <summary>
        /// Transformacao has an empty description.
        /// </summary>
        [Description("")]
        Transformacao,

        [Description("Embalagens")]
        Embalagens,

        [Description("Inkjet Embalagem Plástica")]
        InkjetEmbalagemPlastica,

        [Description("Mix")]
        Mix,

        /// <summary>
        /// PaleteAgrupador reuses InkjetEmbalagemPlastica's description, so descriptions are not
        /// unique.
        /// </summary>
        [Description("Inkjet Embalagem Plástica")]
        PaleteAgrupador,

        [Description("Embutimento")]
        Embutimento,

        [Description("CB OFFLINE")]
        CBOffLine,

        [Description("RFID")]
        RFID,

        [Description("Gaiola")]
        Gaiola,

        [Description("Adicional")]
        Adicional
    }
}
