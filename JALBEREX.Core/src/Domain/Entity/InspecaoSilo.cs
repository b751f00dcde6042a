/*
 * Holds one silo at a production site for an item within a company and branch: its description,
 * storage and silo types, stock and capacity, shown as "code - description".
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoSilo
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("CD_LOCAL_PRODUCAO")]
        public int CdLocalProducao { get; set; }

        [Description("CD_ITEM")]
        public int CdItem { get; set; }

        [Description("CD_SILO")]
        public int CdSilo { get; set; }

        [Description("DS_SILO")]
        public string DsSilo { get; set; }

        [Description("DS_TIPO_ARMAZENAGEM")]
        public string DsTipoArmazenagem { get; set; }

        [Description("DS_TIPO_SILO")]
        public string DsTipoSilo { get; set; }

        /// <summary>
        /// Stock and capacity are plain integers; nothing here keeps stock at or below capacity or
        /// above zero.
        /// </summary>
        [Description("QT_ESTOQUE")]
        public int QtEstoque { get; set; }

        [Description("QT_CAPACIDADE")]
        public int QtCapacidade { get; set; }

        public override string ToString()
        {
            // A silo code of 2 with "Silo Norte" gives "2 - Silo Norte".
            return String.Format("{0:0} - {1}", CdSilo, DsSilo);
        }
    }
}
