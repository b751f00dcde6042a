using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Parameters of a program for a branch, with the time its local data was last synchronised.
    /// </summary>
    public class ParametroAmbiente
    {
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_programa")]
        public string CdPrograma { get; set; }

        [Description("dt_sincronizacao")]
        public DateTime DtSincronizacao { get; set; }

        [Description("qt_dias_limite_lcto")]
        public int QtDiasLimiteLcto { get; set; }

        [Description("qt_dias_limite_aprovacao")]
        public int QtDiasLimiteAprovacao { get; set; }

        [Description("qt_horas_sincronizacao_minima")]
        public int QtHorasSincronizacaoMinima { get; set; }
    }
}
