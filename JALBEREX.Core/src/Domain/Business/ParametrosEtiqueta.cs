using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Business
{
    /// <summary>
    /// One label variable ready to be placed in the label body: its name, value, 1-based start,
    /// length and alignment.
    /// </summary>
    public class ParametrosEtiqueta
    {
        public int CdEtiqueta { get; set; }

        public int Item { get; set; }

        public string Variavel { get; set; }

        public string Conteudo { get; set; }

        public int Inicio { get; set; }

        public byte Tamanho { get; set; }

        public AlinhamentoEnum Alinhamento { get; set; }
    }
}
