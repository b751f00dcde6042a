/*
 * Holds one problem's nullable sequence and code, its text and the deviation chosen for it.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ProblemaNNC
    {
        [Description("NR_SEQ")]
        public int? NrSeq { get; set; }

        [Description("CD_PROBLEMA")]
        public int? CdProblema { get; set; }

        [Description("DS_PROBLEMA")]
        public string DsProblema { get; set; }

        /// <summary>
        /// Not created by this class, so it is null until assigned.
        /// </summary>
        public DesvioNNC DesvioSelecionado { get; set; }

        public override string ToString()
        {
            // A null CdProblema becomes empty text, so 5 with "Sujeira" gives "5 - Sujeira".
            return CdProblema.ToString() + " - " + DsProblema;
        }
    }
}
