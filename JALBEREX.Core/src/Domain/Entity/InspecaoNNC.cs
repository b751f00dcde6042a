/*
 * Models one non-conformance report tied to an inspection: keys, supplier, item, lot, quantities,
 * dates, status and contact data, plus its attachments, problem rows and chosen disposition.
 * Derived properties build a "sequence-version" label and map the stored status and type codes to
 * and from the SituacaoNNC and TipoNNC enums.
 */
using System;
using System.Collections.Generic;
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoNNC
    {
        /// <summary>
        /// Creates the inspection, both lists and the disposition up front, so code can reach into
        /// them without null checks.
        /// </summary>
        public InspecaoNNC()
        {
            Inspecao = new InspecaoRecebimento();
            AnexoNNC = new List<InspecaoRecebimentoAnexos>();
            ProblemasNNC = new List<ProblemaDesvioNNC>();
            DisposicaoSelecionada = new DisposicaoNNC();
        }

        /// <summary>
        /// Starts as a fresh, empty InspecaoRecebimento; no code here copies its keys into
        /// CdEmpresa, CdFilial or NrSeqInspecao.
        /// </summary>
        public InspecaoRecebimento Inspecao { get; set; }

        [Description("CD_EMPRESA")]
        public int CdEmpresa { get; set; }

        [Description("CD_FILIAL")]
        public int CdFilial { get; set; }

        [Description("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }

        [Description("NR_SEQ_NNC")]
        public int? NrSeqNNC { get; set; }

        [Description("NR_VERSAO")]
        public int? NrVersao { get; set; }

        /// <summary>
        /// Read-only: built from NrSeqNNC and NrVersao, so 15 and 2 give "15-2", and a null part
        /// becomes empty, giving "-" when both are null.
        /// </summary>
        [Description("DS_VERSAO")]
        public string DsSeqNNCVersao
        {
            get
            {
                return NrSeqNNC.ToString() + "-" + NrVersao.ToString();
            }
        }

        [Description("DT_ABERTURA")]
        public DateTime? DtAbertura { get; set; }

        [Description("DT_ENVIO")]
        public DateTime? DtEnvio { get; set; }

        [Description("CD_ITEM")]
        public int CdItem { get; set; }

        [Description("CD_BASE_FORNECEDOR")]
        public int? CdFornecedor { get; set; }

        [Description("CD_ESTAB_FORNECEDOR")]
        public int? CdEstabFornecedor { get; set; }

        [Description("NM_RAZAO_SOCIAL")]
        public string NmFornecedor { get; set; }

        [Description("NM_LOCALIDADE")]
        public string NmLocalidadeFornec { get; set; }

        [Description("CD_ESPECIFICACAO_TECNICA")]
        public string CdEspecificacaoTec { get; set; }

        [Description("CD_NEGOCIO")]
        public int? CdNegocio { get; set; }

        /// <summary>
        /// Starts as the Inspecao type, so TipoNNCEnum can be read on a new object.
        /// </summary>
        [Description("ID_INSPECAO_MONITORAMENTO")]
        public int? IdTipo { get; set; } = (int)TipoNNC.Inspecao;

        [Description("CD_PROCESSO")]
        public int? CdProcesso { get; set; }

        /// <summary>
        /// Not nullable, so it reads 0 until set; SituacaoEnum and DescSituacaoNNC both read from
        /// it.
        /// </summary>
        [Description("CD_SITUACAO_NNC")]
        public int CdSituacao { get; set; }

        [Description("DS_SITUACAO")]
        public string DsSituacao { get; set; }

        [Description("DS_NAO_CONFORMIDADE")]
        public string DsNaoConformidade { get; set; }

        [Description("CD_DISPOSICAO")]
        public int? CdDisposicao { get; set; }

        [Description("ID_IDIOMA")]
        public string IdIdioma { get; set; }

        [Description("NR_LOTE_RATREAB")]
        public string NrLoteRastreab { get; set; }

        [Description("QT_ITEM_PROBLEMA")]
        public decimal? QtItemProblema { get; set; }

        [Description("QT_ITEM_RECEBIDO")]
        public decimal? QtItemRecebido { get; set; }

        [Description("DT_PRODUCAO")]
        public DateTime? DtProducao { get; set; }

        [Description("DT_RECEBIMENTO")]
        public DateTime? DtRecebimento { get; set; }

        [Description("DS_NOTA_FISCAL")]
        public string DsNotaFiscal { get; set; }

        [Description("DS_PLACA")]
        public string DsPlaca { get; set; }

        [Description("CD_SERIE")]
        public string CdSerie { get; set; }

        [Description("DS_SIF")]
        public string DsSif { get; set; }

        [Description("CD_TIPO_CONTATO")]
        public int? CdTipoContato { get; set; }

        [Description("NR_SEQ_CONTATO")]
        public int? NrSeqContato { get; set; }

        [Description("CD_PROGRAMA")]
        public string CdPrograma { get; set; }

        [Description("CD_USUARIO_NNC")]
        public string CdUsuarioNNC { get; set; }

        [Description("nm_usuario")]
        public string NmUsuario { get; set; }

        [Description("DS_ENDERECO_EMAIL")]
        public string DsEnderecoEmailUsuario { get; set; }

        [Description("DS_EMAIL")]
        public string DsEmail { get; set; }

        /// <summary>
        /// Casts between the enum and CdSituacao with no range check, so any stored integer comes
        /// back even when it matches no named member.
        /// </summary>
        public SituacaoNNC SituacaoEnum
        {
            get
            {
                return (SituacaoNNC)CdSituacao;
            }
            set
            {
                CdSituacao = (Int32)value;
            }
        }

        /// <summary>
        /// Joins the numeric code, a dash and the display text that EnumExtensions.GetDisplay gives
        /// for SituacaoEnum.
        /// </summary>
        public string DescSituacaoNNC
        {
            get
            {
                return CdSituacao.ToString() + "-" + EnumExtensions.GetDisplay(SituacaoEnum);
            }
        }

        /// <summary>
        /// Reading this while IdTipo is null throws InvalidOperationException, since the nullable
        /// value is unwrapped; setting it always stores a value.
        /// </summary>
        public TipoNNC TipoNNCEnum
        {
            get
            {
                return (TipoNNC)IdTipo;
            }
            set
            {
                IdTipo = (Int32)value;
            }
        }

        public List<InspecaoRecebimentoAnexos> AnexoNNC { get; set; }

        public List<ProblemaDesvioNNC> ProblemasNNC { get; set; }

        /// <summary>
        /// Kept apart from CdDisposicao; changing one does not update the other here.
        /// </summary>
        public DisposicaoNNC DisposicaoSelecionada { get; set; }
    }
}
