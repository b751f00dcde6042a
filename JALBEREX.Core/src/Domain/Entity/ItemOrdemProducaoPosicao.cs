/*
 * Links a production order line, keyed by company, branch, NrOrdem and SqOrdem, to one storage
 * position given by CdLocalEstocagem, CdRua, CdBox and CdPosicao, with a priority number and a
 * user. All keys are non-nullable ints, so an unset one reads as 0.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ItemOrdemProducaoPosicao
    {
        [Description("CodigoEmpresa")]
        public int CdEmpresa { get; set; }

        [Description("CodigoFilial")]
        public int CdFilial { get; set; }

        [Description("NumeroOrdem")]
        public int NrOrdem { get; set; }

        [Description("SeqOrdem")]
        public int SqOrdem { get; set; }

        [Description("LocalEstocagem")]
        public int CdLocalEstocagem { get; set; }

        [Description("Rua")]
        public int CdRua { get; set; }

        [Description("Box")]
        public int CdBox { get; set; }

        [Description("Posicao")]
        public int CdPosicao { get; set; }

        [Description("Prioridade")]
        public int NrPrioridade { get; set; }

        [Description("Usuario")]
        public string CdUsuario { get; set; }
    }
}
