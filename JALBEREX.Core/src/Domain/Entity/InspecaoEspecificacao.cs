/*
 * Describes a document linked to an inspection: its company, branch and inspection sequence keys,
 * the reference code, the file sequence, the version, the extension, the type, the source table
 * name and the file content as raw bytes.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoEspecificacao
    {
        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }

        [Description("CD_DOCUMENTO_REF")]
        public string CdDocumento { get; set; }

        [Description("SQ_DOCUMENTO_ARQUIVO")]
        public int SqDocumento { get; set; }

        [Description("CD_DOCUMENTO_VERSAO")]
        public int CdDocumentoVersao { get; set; }

        [Description("DS_EXTENSAO_DOC")]
        public string DsExtensaoDoc { get; set; }

        [Description("CD_TIPO_DOCUMENTO")]
        public string TipoDocumento { get; set; }

        /// <summary>
        /// The whole file body is held in memory here as a byte array; nothing in this class ties
        /// it to DsExtensaoDoc.
        /// </summary>
        [Description("DS_ARQUIVO")]
        public byte[] Arquivo { get; set; }

        [Description("DS_TABELA")]
        public string DsTabela { get; set; }
    }
}
