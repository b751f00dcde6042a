using JALBEREX.Common;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Label template: its body (DsCorpoEtiqueta), the printer connection, its variables and an optional
    /// additional label printed after it. Impressao holds the filled print job once built.
    /// </summary>
    public class Etiqueta
    {
        [Description("cd_etiqueta")]
        public int Codigo { get; set; }

        [Description("ds_etiqueta")]
        public string Descricao { get; set; }

        [Description("cd_tipo_etiqueta")]
        public int CdTipoEtiqueta { get; set; }

        public JALBEREX.Core.Enum.TipoEtiquetaEnum TipoEtiqueta { get => (JALBEREX.Core.Enum.TipoEtiquetaEnum)CdTipoEtiqueta; set => CdTipoEtiqueta = (int)value; }

        [Description("cd_etiqueta_adicional")]
        public int? CdEtiquetaAdicional { get; set; }

        [Description("ds_corpo_etiqueta")]
        public string DsCorpoEtiqueta { get; set; }

        [Description("ds_string_conexao")]
        public string DsStringConexao { get; set; }

        public Etiqueta EtiquetaAdicional { get; set; }

        public Impressao Impressao { get; set; }

        public List<EtiquetaVariavel> ListaVariaveis { get; set; }
    }
}
