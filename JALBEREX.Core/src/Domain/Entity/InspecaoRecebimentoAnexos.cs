/*
 * Describes one attachment to an inspection, and optionally to an NNC through the nullable
 * NrSeqNNC: its path, bytes, extension, type letter and audit fields. Two untagged flags carry
 * selection state, and derived properties give a yes or no label and map the type letter to
 * TipoDocumentoInspecaoAnexo.
 */
using System;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoRecebimentoAnexos
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }

        [Description("NR_SEQ_NNC")]
        public int? NrSeqNNC { get; set; }

        [Description("NR_SEQ_ANEXO")]
        public int NrSeqAnexo { get; set; }

        [Description("DS_ANEXO")]
        public string DsAnexo { get; set; }

        [Description("DS_CAMINHO_ANEXO")]
        public string DsCaminhoAnexo { get; set; }

        /// <summary>
        /// Has no Description tag and is not linked to ImagemAnexoByte by any code here; each must
        /// be filled on its own.
        /// </summary>
        public string ImagemAnexo { get; set; }

        [Description("DS_OBJETO_ANEXO")]
        public  byte[] ImagemAnexoByte { get; set; }

        [Description("CD_PROGRAMA")]
        public string CdPrograma { get; set; }

        [Description("CD_EXTENSAO")]
        public string CdExtencao { get; set; }

        [Description("DT_ATUALIZACAO")]
        public DateTime DtAtualizacao { get; set; }

        [Description("ID_USUARIO")]
        public string IdUsuario { get; set; }

        /// <summary>
        /// Stores the attachment type as one character; TipoDocEnum reads and writes it.
        /// </summary>
        [Description("ID_TIPO_ANEXO")]
        public char IdTipoAnexo { get; set; }
        /// <summary>
        /// Drives DsTipoAnexoInspecao.
        /// </summary>
        public bool AnexoSelecionado { get; set; }
        public bool AnexoInspecao { get; set; }

        /// <summary>
        /// Depends only on AnexoSelecionado, not on AnexoInspecao: true gives "Sim", false gives
        /// "Não".
        /// </summary>
        public string DsTipoAnexoInspecao
        {
            get
            {
                if (!AnexoSelecionado)
                {
                    return "Não";
                }
                else
                    return "Sim";
            }
        }

        /// <summary>
        /// The character's numeric code becomes the enum value, and setting stores the character
        /// with the member's value as its code; for example, a member of value 65 is stored as 'A'.
        /// </summary>
        public TipoDocumentoInspecaoAnexo TipoDocEnum
        {
            get
            {
                return (TipoDocumentoInspecaoAnexo)IdTipoAnexo;
            }
            set
            {
                IdTipoAnexo = (Char)value;
            }
        }
    }

}
