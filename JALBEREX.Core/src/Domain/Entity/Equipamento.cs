using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Equipment of a branch (printer, scale, palletizer...) with its platform and how to reach it.
    /// </summary>
    public class Equipamento
    {
        [Description("cd_equipamento")]
        public int Codigo { get; set; }

        [Description("cd_plataforma")]
        public int CdPlataforma { get; set; }

        [Description("cd_tipo_equipamento")]
        public TipoEquipamentoEnum TipoEquipamento { get; set; }

        [Description("ds_endereco_ip")]
        public string DsEnderecoIP { get; set; }

        [Description("nr_porta")]
        public int NrPorta { get; set; }

        [Description("ds_string_conexao")]
        public string DsStringConexao { get; set; }
    }
}
