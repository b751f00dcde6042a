/*
 * Holds one receiving-inspection record. Properties tagged with upper-case column-style names
 * carry the branch, item, supplier, manufacturer, invoice, vehicle, hygiene-check and inspector
 * data. Read-only properties recompute on every read from two stored fields, the integer
 * IdIntegracao and the char IdInspecaoAprovada, turning them into enums, display strings, colours
 * and flags, so changing either field changes all of them at once. The constructor starts the four
 * child lists empty, and FilialSelecionada starts as a new Filial, so callers can fill them
 * without a null check.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoRecebimento
    {

        /// <summary>
        /// Starts as a fresh Filial whose fields all hold defaults (zero codes, null strings), not
        /// null; its public setter can still replace it.
        /// </summary>
        public Filial FilialSelecionada { get; set; } = new Filial();

        /// <summary>
        /// Each list starts empty here, but every list property has a public setter, so a caller
        /// can still assign null later.
        /// </summary>
        public InspecaoRecebimento()
        {
            this.Criterios = new List<InspecaoRecebimentoCriterios>();
            this.Lotes = new List<InspecaoRecebimentoLotes>();
            this.Anexos = new List<InspecaoRecebimentoAnexos>();
            this.Analises = new List<InspecaoRecebimentoAnalises>();
        }

        [DescriptionAttribute("NR_SEQ_INSPECAO")]
        public int NrSeqInspecao { get; set; }
        [DescriptionAttribute("NR_SEQ_INSPECAO_VINC")]
        public int? NrSeqInspecaoVinculada { get; set; }
        [DescriptionAttribute("ID_INTEGRACAO")]
        public int IdIntegracao { get; set; }
        [DescriptionAttribute("DS_STATUS_INTEGRACAO")]
        public String DsStatusIntegracao { get; set; }

        /// <summary>
        /// Plain cast with no range check, so an IdIntegracao that matches no member passes through
        /// as an unnamed enum value.
        /// </summary>
        public StatusIntegracaoInspecao StatusIntegracao { get { return (StatusIntegracaoInspecao)IdIntegracao; } }

        /// <summary>
        /// Builds the id, a dash, and the enum's GetDescription text; for IdIntegracao 3 the result
        /// starts "3-" followed by that description.
        /// </summary>
        public String DescStatusIntegracao { get { return IdIntegracao.ToString() + "-" + StatusIntegracao.GetDescription(); } }

        [DescriptionAttribute("DT_INSPECAO")]
        public DateTime DtInspecao { get; set; }
        [DescriptionAttribute("CD_EMPRESA")]
        public int CdEmpresa { get; set; }
        [DescriptionAttribute("CD_FILIAL")]
        public int CdFilial { get; set; }
        [DescriptionAttribute("CD_LOCAL_PRODUCAO")]
        public int? CdLocalProducao { get; set; }
        [DescriptionAttribute("NM_FILIAL")]
        public string NmFilial { get; set; }
        /// <summary>
        /// Null NmFilial concatenates as empty, so CdFilial 12 with no name gives "12 - ".
        /// </summary>
        public String DsFilial { get { return CdFilial.ToString() + " - " + NmFilial; } }
        [DescriptionAttribute("CD_ITEM")]
        public int CdItem { get; set; }
        [DescriptionAttribute("NM_ITEM")]
        public String NmItem { get; set; }
        /// <summary>
        /// Same pattern as DsFilial: CdItem 500 with NmItem "X" gives "500 - X".
        /// </summary>
        public String DsItem { get { return CdItem.ToString() + " - " + NmItem; } }
        [DescriptionAttribute("CD_BASE_FORNECEDOR")]
        public int? CdFornecedor { get; set; }
        [DescriptionAttribute("CD_ESTAB_FORNECEDOR")]
        public int? CdEstabFornecedor { get; set; }
        [DescriptionAttribute("NM_RAZAO_SOCIAL")]
        public string NmFornecedor { get; set; }
        [DescriptionAttribute("CD_NOTA_FISCAL_ENTRADA")]
        public int? CdNotaFiscalEntrada { get; set; }
        [DescriptionAttribute("CD_SERIE_DOCUMENTO")]
        public String CdSerieDocFornec { get; set; }
        [DescriptionAttribute("NM_LOCALIDADE")]
        public String NmLocalidade { get; set; }
        [DescriptionAttribute("CD_BASE_FORNEC_FABR")]
        public int? CdFornecFabricacao { get; set; }
        [DescriptionAttribute("CD_ESTAB_FORNEC_FABR")]
        public int? CdEstabFornecFabricacao { get; set; }
        [DescriptionAttribute("NM_RAZAO_SOCIAL_FABR")]
        public string NmFornecFabr { get; set; }
        [DescriptionAttribute("CD_DOCUMENTO_FORNEC_FABR")]
        public int? CdDocFornecFabricacao { get; set; }
        [DescriptionAttribute("CD_SERIE_DOCUMENTO_FORNEC_FABR")]
        public String CdSerieDocFornecFabricacao { get; set; }
        [DescriptionAttribute("NM_LOCALIDADE_FABRIC")]
        public String NmLocalidadeFabricante { get; set; }
        [DescriptionAttribute("DS_ERRO_INTEGRACAO")]
        public String DsErroIntegracao { get; set; }
        [DescriptionAttribute("CD_PROCESSO")]
        public int? CdProcesso { get; set; }
        [DescriptionAttribute("DS_PROCESSO")]
        public String NmProcesso { get; set; }
        [DescriptionAttribute("DS_PLACA_VEICULO")]
        public String DsPlacaVeiculo { get; set; }
        [DescriptionAttribute("DS_PLACA_CARRETA")]
        public String DsPlacaCarreta { get; set; }
        [DescriptionAttribute("FRETE")]
        public String DsFrete { get; set; }
        [DescriptionAttribute("VL_INDICE_PONTUALIDADE")]
        public int? VlIndicePontualidade { get; set; }
        [DescriptionAttribute("CD_PERIODO_ANALISE")]
        public int? CdPeriodoAnalise { get; set; }
        [DescriptionAttribute("CD_NEGOCIO")]
        public int? CdNegocio { get; set; }
        [DescriptionAttribute("CD_CERTIFICACAO")]
        public String CdCertificacao { get; set; }
        [DescriptionAttribute("NR_SIF")]
        public String NrSif { get; set; }
        [DescriptionAttribute("QT_ITEM_RCB")]
        public decimal? QtItemRcb { get; set; }
        [DescriptionAttribute("NR_SEQ_REGISTRO")]
        public int? NrSeqRegistro { get; set; }
        [DescriptionAttribute("NR_SEQ_AVI")]
        public int? NrAvisoRecebimento { get; set; }
        [DescriptionAttribute("CD_ORD_DSG_RCB")]
        public int? CdOrdemDescarga { get; set; }
        [DescriptionAttribute("DS_DOC_REFERENCIA")]
        public String DsDocReferencia { get; set; }
        [DescriptionAttribute("NR_SEQ_NNC")]
        public int? NrSeqNNC { get; set; }
        [DescriptionAttribute("DT_ENTREGA")]
        public DateTime DtEntrega { get; set; }
        [DescriptionAttribute("QT_AMOSTRA")]
        public int? QtAmostra { get; set; }
        [DescriptionAttribute("CD_UNIDADE_MEDIDA")]
        public String CdUnidadeMedida { get; set; }
        [DescriptionAttribute("ID_PNC")]
        public String IdPnc { get; set; }
        [DescriptionAttribute("DS_OBSERVACAO_PNC")]
        public String DsObservacaoPnc { get; set; }
        [DescriptionAttribute("DS_OBSERVACAO")]
        public String DsObservacao { get; set; }
        [DescriptionAttribute("ID_CND_HIG_CAMINHAO")]
        public String IdCondHigCaminhao { get; set; }
        [DescriptionAttribute("ID_CND_HIG_PRODUTO")]
        public String IdCondHigProduto { get; set; }
        [DescriptionAttribute("ID_CND_IGD_EMBALAGEM")]
        public String IdCondIntegEmbalagem { get; set; }
        [DescriptionAttribute("ID_CND_IGD_CAMINHAO")]
        public String IdCondIntegCaminhao { get; set; }
        [DescriptionAttribute("ID_LAC_CAMINHAO")]
        public String IdLacreCaminhao { get; set; }
        [DescriptionAttribute("NR_LACRE")]
        public String NrLacreCaminhao { get; set; }
        [DescriptionAttribute("CD_USUARIO_INSPECAO")]
        public String CdUsuarioInspecao { get; set; }
        [DescriptionAttribute("NM_USUARIO_INSPECAO")]
        public String NmUsuarioInspecao { get; set; }
        [DescriptionAttribute("ID_USUARIO")]
        public String IdUsuario { get; set; }
        /// <summary>
        /// Single char read by ResultadoInspecaoEnum; on a new object it is '\0', which converts to
        /// enum value 0.
        /// </summary>
        [DescriptionAttribute("ID_INSPECAO_APROVADA")]
        public char IdInspecaoAprovada { get; set; }
        [DescriptionAttribute("CD_ESPECIFICACAO_TECNICA")]
        public String CdEspecificacaoTecnica { get; set; }

        #region "Auxiliares
        public InspecaoFabricante FornecFabricante { get; set; }
        /// <summary>
        /// Maps the integration status to a display colour: IntegracaoNaoAtualizada gives DarkRed,
        /// AguardandoIntegracao gives Yellow, and Finalizado or Integrado give DarkGreen.
        /// </summary>
        public Color colorStatus
        {
            get
            {
                if (this.IdIntegracao == (int)StatusIntegracaoInspecao.IntegracaoNaoAtualizada)
                {
                    return Color.DarkRed;
                }
                else if (this.IdIntegracao == (int)StatusIntegracaoInspecao.AguardandoIntegracao)
                {
                    return Color.Yellow;
                }
                else if (this.IdIntegracao == (int)StatusIntegracaoInspecao.Finalizado || this.IdIntegracao == (int)StatusIntegracaoInspecao.Integrado)
                {
                    return Color.DarkGreen;
                }

                // Reached by every other status, including ids that match no enum member.
                return Color.Gray;
            }
        }

        /// <summary>
        /// The getter converts the char's UTF-16 code to the enum value, and the setter converts it
        /// back. The char code and the enum value are the same number, so a round trip through the
        /// setter keeps it.
        /// </summary>
        public ResultadoInspecaoRecebimento ResultadoInspecaoEnum
        {
            get { return (ResultadoInspecaoRecebimento)IdInspecaoAprovada; }
            set { this.IdInspecaoAprovada = (char)value; }
        }

        public Color colorStatusAprovacao
        {
            get
            {
                // Default struct value, returned unchanged when the result is neither Reprovado
                // nor Aprovado, as with the '\0' of a new object.
                Color cor = new Color();
                if (ResultadoInspecaoEnum == ResultadoInspecaoRecebimento.Reprovado)
                {
                    cor = Color.DarkRed;
                }
                else if (ResultadoInspecaoEnum == ResultadoInspecaoRecebimento.Aprovado)
                {
                    cor = Color.DarkGreen;
                }
                return cor;
            }
        }

        /// <summary>
        /// This and InspecaoReprovada are never both true, and both are false for any result other
        /// than the two they test.
        /// </summary>
        public Boolean InspecaoAprovada
        {
            get { return (ResultadoInspecaoEnum == ResultadoInspecaoRecebimento.Aprovado); }
        }
        public Boolean InspecaoReprovada
        {
            get { return (ResultadoInspecaoEnum == ResultadoInspecaoRecebimento.Reprovado); }
        }

        /// <summary>
        /// True for the same two statuses that colorStatus shows as DarkGreen, so the lot-print
        /// switch and the green colour stay in step.
        /// </summary>
        public bool HabilitaImpressaoLote
        {
            get { return (this.StatusIntegracao == StatusIntegracaoInspecao.Finalizado || this.StatusIntegracao == StatusIntegracaoInspecao.Integrado); }
        }

        /// <summary>
        /// Returns the same text as DsFilial, the branch code and name, not anything about the
        /// inspection itself.
        /// </summary>
        public override string ToString()
        {
            return CdFilial.ToString() + " - " + NmFilial;
        }

        /// <summary>
        /// These four child collections are the ones the constructor sets to empty lists.
        /// </summary>
        public List<InspecaoRecebimentoCriterios> Criterios { get; set; }
        public List<InspecaoRecebimentoLotes> Lotes { get; set; }
        public List<InspecaoRecebimentoAnalises> Analises { get; set; }
        public List<InspecaoRecebimentoAnexos> Anexos { get; set; }
        #endregion
    }

}
