/*
 * Holds one laboratory analysis record for a company and branch: sample code, sample and analysis
 * status letters, result percentage, analysis code and update time. SituacaoAmostra and
 * SituacaoAnalise turn the status letters into display words.
 */
using System;
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoRecebimentoAnalises
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("NR_SEQ_REGISTRO")]
        public int NrSeqRegistro { get; set; }

        [Description("CD_AMOSTRA_WINLABS")]
        public string CdAmostraWilabs { get; set; }

        [Description("ID_SITUACAO_AMOSTRA")]
        public string IdSituacaoAmostra { get; set; }

        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        [Description("DT_ATUALIZACAO")]
        public DateTime DtAtualizacao { get; set; }

        [Description("DESCRICAO")]
        public string DsDescricaoTipo { get; set; }

        [Description("ID_SITUACAO_ANALISE")]
        public string IdSituacaoAnalise { get; set; }

        /// <summary>
        /// Not nullable, so a missing result reads as 0 and cannot be told apart from a real zero.
        /// </summary>
        [Description("PC_RESULTADO")]
        public decimal PcResultado { get; set; }

        [Description("CD_ANALISE_LABORATORIO")]
        public string CdAnaliseLaboratorio { get; set; }

        /// <summary>
        /// Matches IdSituacaoAmostra by exact, case-sensitive comparison: "L" gives "Liberada", "R"
        /// gives "Rejeitada" and "E" gives "Enviada"; anything else, including null, lowercase
        /// letters or longer text, gives an empty string.
        /// </summary>
        public string SituacaoAmostra
        {
            get
            {
                if (IdSituacaoAmostra == "L")
                {
                    return "Liberada";
                }
                else if (IdSituacaoAmostra == "R")
                {
                    return "Rejeitada";
                }
                else if (IdSituacaoAmostra == "E")
                {
                    return "Enviada";
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Uses the same letters and words as SituacaoAmostra, applied to IdSituacaoAnalise, and
        /// also returns an empty string for null or unknown codes.
        /// </summary>
        public string SituacaoAnalise
        {
            get
            {
                if (IdSituacaoAnalise == "L")
                {
                    return "Liberada";
                }
                else if (IdSituacaoAnalise == "R")
                {
                    return "Rejeitada";
                }
                else if (IdSituacaoAnalise == "E")
                {
                    return "Enviada";
                }
                else
                    return "";
            }
        }
    }
}
