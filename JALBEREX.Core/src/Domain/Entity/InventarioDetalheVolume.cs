/*
 * Represents one date choice for a volume and turns it into display text. It holds production and
 * validity dates, a turn, a piece count and a new-date flag. DateTime.MinValue and MaxValue in
 * DtInicioValidade act as markers for the prompt entry and the add-new entry.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class InventarioDetalheVolume
    {
        #region "Properties"

        [Description("dt_inicio_validade")]
        public DateTime DtInicioValidade { get; set; }

        [Description("dt_producao")]
        public DateTime DtProducao { get; set; }

        [Description("cd_turno")]
        public int CdTurno { get; set; }

        [Description("qt_etq_ini_peca_vol")]
        public int QtVolume { get; set; }

        public bool IsNovaData { get; set; }

        #endregion

        #region "Methods"

        public override string ToString()
        {
            // Any production date later than MinValue wins. Otherwise the validity label is shown,
            // including its marker texts.
            if (DtProducao > DateTime.MinValue)
            {
                return DtProducaoLabel;
            }

            return DtInicioValidadeLabel;
        }

        #endregion

        #region "Helpers"

        public string DtInicioValidadeLabel
        {
            get
            {
                // MinValue maps to "Selecione..." and MaxValue to "Adicionar data", so these two
                // values are never formatted as dates.
                if (DtInicioValidade == DateTime.MinValue) { return "Selecione..."; }
                if (DtInicioValidade == DateTime.MaxValue) { return "Adicionar data"; }

                return DtInicioValidade.ToString("dd/MM/yyyy");
            }
        }

        public string DtProducaoLabel
        {
            get { return DtProducao.ToString("dd/MM/yyyy"); }
        }
        #endregion
    }
}
