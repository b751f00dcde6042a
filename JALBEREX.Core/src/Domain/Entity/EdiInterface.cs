/*
 * Describes an interface definition as a header, EdiInterface, plus its field rows,
 * EdiInterfaceDetalhe, with every stored property tagged with a lowercase name through
 * DescriptionAttribute. The header holds its rows in the Detalhe list. Each row repeats the
 * header's company, branch, supplier base, supplier establishment and interface name under the
 * same tag strings, so those five values are what a row shares with its header.
 */
using JALBEREX.Common;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class EdiInterface
    {
        [DescriptionAttribute("cd_empresa")]
        public int CdEmpresa { get; set; }

        [DescriptionAttribute("cd_filial")]
        public int CdFilial { get; set; }

        /// <summary>
        /// In both classes the supplier base code is a long, while the codes around it are ints.
        /// </summary>
        [DescriptionAttribute("cd_base_fornecedor")]
        public long CdBaseFornecedor { get; set; }

        [DescriptionAttribute("cd_estab_fornecedor")]
        public int CdEstabFornecedor { get; set; }

        [DescriptionAttribute("cd_tipo_interface")]
        public int CdTipoInterface { get; set; }

        [DescriptionAttribute("nm_interface")]
        public string NmInterface { get; set; }

        [DescriptionAttribute("ds_interface")]
        public string DsInterface { get; set; }

        [DescriptionAttribute("ds_diretorio")]
        public string DsDiretorio { get; set; }

        [DescriptionAttribute("id_extensao")]
        public string IdExtensao { get; set; }

        [DescriptionAttribute("id_delimitador_campo")]
        public string IdDelimitadorCampo { get; set; }

        [DescriptionAttribute("id_separador_decimal")]
        public string IdSeparadorDecimal { get; set; }

        /// <summary>
        /// Starts as an empty list, so callers can add rows or loop over it without a null check;
        /// it becomes null only if something assigns null.
        /// </summary>
        public List<EdiInterfaceDetalhe> Detalhe { get; set; } = new List<EdiInterfaceDetalhe>();
    }

    public class EdiInterfaceDetalhe
    {
        [DescriptionAttribute("cd_empresa")]
        public int CdEmpresa { get; set; }

        [DescriptionAttribute("cd_filial")]
        public int CdFilial { get; set; }

        [DescriptionAttribute("cd_base_fornecedor")]
        public long CdBaseFornecedor { get; set; }

        [DescriptionAttribute("cd_estab_fornecedor")]
        public int CdEstabFornecedor { get; set; }

        [DescriptionAttribute("nm_interface")]
        public string NmInterface { get; set; }

        /// <summary>
        /// The header holds the interface type as CdTipoInterface tagged cd_tipo_interface, but the
        /// row holds it as IdTipoInterface tagged id_tipo_interface, so the two don't share a tag.
        /// </summary>
        [DescriptionAttribute("id_tipo_interface")]
        public int IdTipoInterface { get; set; }

        [DescriptionAttribute("nr_sequencia")]
        public int NrSequencia { get; set; }

        [DescriptionAttribute("nm_campo")]
        public string NmCampo { get; set; }

        [DescriptionAttribute("ds_campo")]
        public string DsCampo { get; set; }

        [DescriptionAttribute("id_tipo_dado")]
        public int IdTipoDado { get; set; }

        /// <summary>
        /// Field size and decimal size are separate ints, and nothing here checks one against the
        /// other.
        /// </summary>
        [DescriptionAttribute("qt_tamanho_campo")]
        public int QtTamanhoCampo { get; set; }

        [DescriptionAttribute("qt_tamanho_decimal")]
        public int QtTamanhoDecimal { get; set; }

        /// <summary>
        /// These settings are plain strings, not bools or enums, so any text is accepted.
        /// </summary>
        [DescriptionAttribute("id_obrigatorio")]
        public string IdObrigatorio { get; set; }

        [DescriptionAttribute("id_valor_padrao")]
        public string IdValorPadrao { get; set; }

        [DescriptionAttribute("id_preenchimento_campo")]
        public string IdPreenchimentoCampo { get; set; }

        [DescriptionAttribute("id_delimitador")]
        public string IdDelimitador { get; set; }

        [DescriptionAttribute("ds_valor_padrao")]
        public string DsValorPadrao { get; set; }
    }
}
