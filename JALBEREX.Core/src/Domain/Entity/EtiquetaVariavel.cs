using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// A variable of a label template: where it goes (start and length), its alignment code and its
    /// value. Type "A" variables take their value from the label query.
    /// </summary>
    public class EtiquetaVariavel
    {
        [Description("cd_etiqueta")]
        public int CdEtiqueta { get; set; }

        [Description("cd_variavel_impressao")]
        public int CdVariavelImpressao { get; set; }

        [Description("ds_variavel_impressao")]
        public string DsVariavelImpressao { get; set; }

        [Description("ds_valor_impressao")]
        public string DsValorImpressao { get; set; }

        [Description("id_tipo_variavel")]
        public string IdTipoVariavel { get; set; }

        [Description("ds_alinhamento")]
        public string DsAlinhamento { get; set; }

        [Description("qt_posicao_inicio")]
        public int QtPosicaoInicio { get; set; }

        [Description("qt_tamanho")]
        public int QtTamanho { get; set; }
    }
}
