/*
 * Plain data holder for one reception keyed by company, branch and CodigoViagemTransporte. Its
 * supplier, CdFazenda, municipality and expected-quantity fields may be null. Two computed
 * properties, which have no Description attribute, prepare it for display.
 */
using System;

using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class RecebimentoViagemAves
    {
        #region Propriedades

        [Description("CD_EMPRESA")]
        public int CodigoEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CodigoFilial { get; set; }

        [Description("CD_VIAGEM_TRANSPORTE")]
        public int CodigoViagemTransporte { get; set; }

        [Description("DT_HORA_ENTRADA")]
        public DateTime DtHoraEntrada { get; set; }

        [Description("CD_BASE_FORNECEDOR")]
        public int? CdBaseFornecedor { get; set; }

        [Description("CD_ESTAB_FORNECEDOR")]
        public int? CdEstabFornecedor { get; set; }

        [Description("NM_RAZAO_SOCIAL")]
        public string NmFornecedor { get; set; }

        [Description("CD_FAZENDA")]
        public int? CdFazenda { get; set; }

        [Description("NM_MUNICIPIO")]
        public string NmMunicipio { get; set; }

        [Description("QT_PREVISTO")]
        public int? QtPrevisto { get; set; }

        [Description("ID_DADOS_SALVO")]
        public int? IdDadosSalvo { get; set; }

        /// <summary>
        /// Only an IdDadosSalvo of exactly 1 gives DarkGreen. Null, 0 or any other value gives
        /// Gray.
        /// </summary>
        public System.Drawing.Color colorStatus { get => (IdDadosSalvo == 1 ? System.Drawing.Color.DarkGreen : System.Drawing.Color.Gray); }
        /// <summary>
        /// Interpolation renders a null nullable int as empty text. For example, CdBaseFornecedor
        /// 12, CdEstabFornecedor null and NmFornecedor "X" give "12/- X".
        /// </summary>
        public string DsFornecedor { get => $"{CdBaseFornecedor}/{CdEstabFornecedor}- {NmFornecedor}"; }
        #endregion
    }
}
