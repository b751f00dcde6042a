using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Row of a storage movement task, such as a pallet transfer between positions, used in
    /// selectable lists.
    /// </summary>
    public class MovimentoEstocagem
    {
        #region Propriedades

        /// <summary>
        /// Selection state in the screen only; it maps to no column.
        /// </summary>
        public bool Selecionado { get; set; }

        /// <summary>
        /// Propriedade para identificar a sequencia da tabela MOVIMENTO_ESTOCAGEM_TB
        /// </summary>
        public int SequenciaMovimento { get; set; }

        public int CodigoTipoMovimentacao { get; set; }

        public string TipoMovimentacao { get; set; }

        /// <summary>
        ///  Propriedade para a consulta por barra palete origem 
        /// </summary> 
        public string CodigoBarraPaleteOrigem { get; set; }

        /// <summary>
        ///  Propriedade para a consulta por barra palete destino 
        /// </summary> 
        public string CodigoBarraPaleteDestino { get; set; }
        /// <summary>
        /// Nullable: movements with no priority stay null, not 0.
        /// </summary>
        public int? Prioridade { get; set; }
        public int CodigoItem { get; set; }
        public string Item { get; set; }
        public int QuantidadePecasVolume { get; set; }
        public decimal QuantidadePesoLiquido { get; set; }
        public int CodigoStatus { get; set; }
        public string Status { get; set; }

        /// <summary>
        ///  Propriedade para a consulta por barra posicao origem 
        /// </summary> 
        public int CodigoOrigem { get; set; }

        public string CodigoBarraPosOrg { get; set; }

        /// <summary>
        ///  Propriedade com a descrição do local de estoque origem
        /// </summary> 
        public string DescricaoOrigem { get; set; }

        /// <summary>
        ///  Propriedade para a consulta por barra posicao destino 
        /// </summary> 
        public int CodigoDestino { get; set; }

        public string CodigoBarraPosDst { get; set; }

        /// <summary>
        ///  Propriedade com a descrição do local de estoque destino 
        /// </summary> 
        public string DescricaoDestino { get; set; }

        /// <summary>
        /// Null when the stock has no expiry date.
        /// </summary>
        public DateTime? Validade { get; set; }

        public int CodigoOrdemCgt { get; set; }

        public string UsuarioInclusao { get; set; }

        public DateTime DataInclusao { get; set; }

        public string UsuarioExecucao { get; set; }

        /// <summary>
        /// Start and end stay null until the task is executed.
        /// </summary>
        public DateTime? DataExecucaoInicio { get; set; }

        public DateTime? DataExecucaoFim { get; set; }

        public string UsuarioAtualizacao { get; set; }

        public DateTime DataAtualizacao { get; set; }

        public string MercadoDestino { get; set; }

        // Status da Ordem de Carregamento 
        public byte StatusOrdemCgt { get; set; }

        public string CodigoBarraPaleteAgrupador { get; set; }

        /// <summary>
        /// A decimal, while QuantidadePecasVolume is an int, so a counted quantity can hold
        /// fractions.
        /// </summary>
        public decimal QuantidadePecasVolumeReal { get; set; }

        public int CodigoContagemCiclica { get; set; }

        public int CodigoRua { get; set; }

        public int? NrSequenciaEntrega { get; set; }

        public int CodigoTipoPosicao { get; set; }

        public string TipoPosicao { get; set; }

        public bool ItemValorRelevante { get; set; }

        public int TipoAclimatacao { get; set; }

        public int? NrSequenciaCgt { get; set; }

        public int SqCamara { get; set; }

        public int CdCaminhoRetirada { get; set; }

        public string Programa { get; set; }

        public string CdPlacaVeiculo { get; set; }

        /// <summary>
        /// Set only when several movements are grouped under one pallet.
        /// </summary>
        public MovimentoAgrupada MovimentacaoAgrupada { get; set; }

        #endregion
    }
}
