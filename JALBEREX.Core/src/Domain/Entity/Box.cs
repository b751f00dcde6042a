using JALBEREX.Common;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Box (bay) of a street, with its positions when they are loaded together.
    /// </summary>
    public class Box
    {
        [Description("cd_estocagem_box")]
        public int Codigo { get; set; }

        [Description("ds_sigla")]
        public string DsSigla { get; set; }

        [Description("cd_estocagem_rua")]
        public int CdEstocagemRua { get; set; }

        /// <summary>
        /// Starts empty, so the positions read with the box can be added to it.
        /// </summary>
        public List<Posicao> ListaPosicao { get; set; } = new List<Posicao>();
    }
}
