/*
 * Holds one storage position as a query returns it. It carries codes and labels for the position
 * and its local, street and box, the level, occupancy counts, the occupying item, mixing and
 * sharing flags, and its situation and type. Each Description names the source column; Codigo maps
 * to cd_estocagem_posicao.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Storage position: where it is (place, street, box, level), what occupies it and its rules.
    /// </summary>
    public class Posicao
    {
        [Description("cd_estocagem_posicao")]
        public int Codigo { get; set; }

        [Description("ds_sigla")]
        public string DsSigla { get; set; }

        [Description("ds_endereco")]
        public string DsEndereco { get; set; }

        [Description("cd_barra_posicao")]
        public string CdBarraPosicao { get; set; }

        [Description("cd_local_estocagem")]
        public int CdLocalEstocagem { get; set; }

        [Description("ds_local_estocagem")]
        public string DsLocalEstocagem { get; set; }

        [Description("cd_estocagem_rua")]
        public int CdEstocagemRua { get; set; }

        [Description("ds_sigla_rua")]
        public string DsSiglaRua { get; set; }

        [Description("cd_estocagem_box")]
        public int CdEstocagemBox { get; set; }

        [Description("ds_sigla_box")]
        public string DsSiglaBox { get; set; }

        [Description("nr_nivel")]
        public int NrNivel { get; set; }

        /// <summary>
        /// QtOcupada and QtPaletesPosicao come from separate columns; nothing in this type compares
        /// them or keeps one within the other.
        /// </summary>
        [Description("qt_ocupada")]
        public int QtOcupada { get; set; }

        [Description("qt_paletes_posicao")]
        public int QtPaletesPosicao { get; set; }

        [Description("cd_item_ocupado")]
        public int CdItemOcupado { get; set; }

        [Description("id_mistura_item")]
        public int IdMisturaItem { get; set; }

        [Description("id_compartilhada")]
        public bool IdCompartilhada { get; set; }

        /// <summary>
        /// Situacao and TipoPosicao are enum-typed. A C# enum can still hold a number with no named
        /// member, so code that switches on them meets that case as a value matching no label.
        /// </summary>
        [Description("id_situacao")]
        public SituacaoPosicaoEnum Situacao { get; set; }

        [Description("id_tipo_posicao")]
        public TipoPosicaoEnum TipoPosicao { get; set; }
    }
}
