using System;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Define os tipos de geração de OC
    /// </summary>
    public class TipoGeracaoOC
    {
        /// <summary>
        /// Carregamento
        /// </summary>
        public const string Carregamento = "C";

        /// <summary>
        /// Embarque
        /// </summary>
        public const string Embarque = "E";

        /// <summary>
        /// Transferencia
        /// </summary>
        public const string Transferencia = "T";

        /// <summary>
        /// Retorno de Remessa
        /// </summary>
        public const string RetornoRemessa = "R";
    }

    /// <summary>
    /// Cabeçalho da geração da OC
    /// </summary>
    public class GeracaoOC
    {
        /// <summary>
        /// [CdEmpresa] [numeric](6, 0) NOT NULL,
        /// </summary>
        public Int32 CdEmpresa { get; set; }

        /// <summary>
        /// [CdFilial] [numeric](6, 0) NOT NULL,
        /// </summary>
        public Int32 CdFilial { get; set; }

        /// <summary>
        /// [SeqOC] [int] NOT NULL,
        /// </summary>
        public Int32 SeqOC { get; set; }

        /// <summary>
        /// [DtAtualizacao] [datetime] NULL,
        /// </summary>
        public DateTime DtAtualizacao { get; set; }

        /// <summary>
        /// [Usuario] [varchar](20) NULL,
        /// </summary>
        public String Usuario { get; set; }

        /// <summary>
        /// [DtInicioCgt] [datetime] NULL,
        /// </summary>
        public DateTime? DtInicioCgt { get; set; }

        /// <summary>
        /// [DtFimCgt] [datetime] NULL,
        /// </summary>
        public DateTime? DtFimCgt { get; set; }

        /// <summary>
        /// [PlacaCavalo] [char](7) NULL,
        /// </summary>
        public String PlacaCavalo { get; set; }

        /// <summary>
        /// [PlacaCarreta] [char](7) NULL,
        /// </summary>
        public String PlacaCarreta { get; set; }

        /// <summary>
        /// [Motorista] [varchar](25) NULL,
        /// </summary>
        public String Motorista { get; set; }

        /// <summary>
        /// [Tipo] [char](1) NOT NULL,
        /// </summary>
        public String Tipo { get; set; }

        /// <summary>
        /// Ordem inicial de carregamento
        /// </summary>
        public Int32? OrdemCgt { get; set; }

        /// <summary>
        /// Ordem final de carregamento
        /// </summary>
        public Int32? OrdemCgtFinal { get; set; }

        /// <summary>
        /// [Situacao] [int] NULL,
        /// </summary>
        public Int32 Situacao { get; set; }
        /// <summary>
        /// DtCriacao has no column comment, and a DateTime left unset holds DateTime.MinValue
        /// rather than null.
        /// </summary>
        public DateTime DtCriacao { get; set; }

        #region "Campos Auxiliares"
        /// <summary>
        /// Display-only fields. DsSituacao and DsTipo carry the text for the Situacao and Tipo
        /// codes, and Selecionado holds a UI selection. None of them is part of the stored header.
        /// </summary>
        public String DsSituacao { get; set; }
        /// <summary>
        /// Tipo is expected to hold one of the single-letter TipoGeracaoOC constants ("C", "E",
        /// "T", "R"), and DsTipo is the readable label that goes with it.
        /// </summary>
        public String DsTipo { get; set; }
        public bool Selecionado { get; set; }
        #endregion
    }

    /// <summary>
    /// Item da geração da OC
    /// </summary>
    public class GeracaoOCItem
    {
        /// <summary>
        /// [CdEmpresa] [numeric](6, 0) NOT NULL,
        /// </summary>
        public Int32 CdEmpresa { get; set; }

        /// <summary>
        /// [CdFilial] [numeric](6, 0) NOT NULL,
        /// </summary>
        public Int32 CdFilial { get; set; }

        /// <summary>
        /// [SeqOC] [int] NOT NULL,
        /// </summary>
        public Int32 SeqOC { get; set; }

        /// <summary>
        /// [SeqItemOC] [int] NOT NULL,
        /// </summary>
        public Int32 SeqItemOC { get; set; }

        /// <summary>
        /// [DtAtualizacao] [datetime] NULL,
        /// </summary>
        public DateTime DtAtualizacao { get; set; }

        /// <summary>
        /// [Usuario] [varchar](20) NULL,
        /// </summary>
        public String Usuario { get; set; }

        /// <summary>
        /// [CdItem] [numeric](6, 0) NULL,
        /// </summary>
        public Int32 CdItem { get; set; }

        /// <summary>
        /// [QtVolume] [int] NULL,
        /// </summary>
        public Int32 QtVolume { get; set; }

        /// <summary>
        /// [QtPeso] [numeric](15, 2) NULL,
        /// </summary>
        public Decimal QtPeso { get; set; }

        /// <summary>
        /// [ItemOrdemCgt] [int] NULL,
        /// </summary>
        public Int32 ItemOrdemCgt { get; set; }

        #region "Campos Auxiliares"
        /// <summary>
        /// Display-only item name. Only CdItem identifies the item; this text is not part of the
        /// item's key.
        /// </summary>
        public String NomeItem { get; set; }
        #endregion
    }

    /// <summary>
    /// Palete da geração da OC
    /// </summary>
    public class GeracaoOCPalete
    {
        /// <summary>
        /// [CdEmpresa] [numeric](6, 0) NOT NULL,
        /// </summary>
        public Int32 CdEmpresa { get; set; }

        /// <summary>
        /// [CdFilial] [numeric](6, 0) NOT NULL,
        /// </summary>
        public Int32 CdFilial { get; set; }        

        /// <summary>
        /// [SeqOC] [int] NOT NULL,
        /// </summary>
        public Int32 SeqOC { get; set; }

        /// <summary>
        /// [SeqItemOC] [int] NOT NULL,
        /// </summary>
        public Int32 SeqItemOC { get; set; }

        /// <summary>
        /// [SeqSubitemOC] [int] NOT NULL,
        /// </summary>
        public Int32 SeqSubitemOC { get; set; }

        /// <summary>
        /// [CdBarraPalete] [varchar](20) NOT NULL,
        /// </summary>
        public String CdBarraPalete { get; set; }

        /// <summary>
        /// [CdBarraVolume] [varchar](255) NOT NULL,
        /// </summary>
        public String CdBarraVolume { get; set; }

        /// <summary>
        /// [DtAbate] [datetime] NULL,
        /// </summary>
        public DateTime DtAbate { get; set; }

        /// <summary>
        /// [DtProducao] [datetime] NULL,
        /// </summary>
        public DateTime DtProducao { get; set; }

        /// <summary>
        /// [DtValidade] [datetime] NULL,
        /// </summary>
        public DateTime DtValidade { get; set; }

        /// <summary>
        /// [QtVolume] [int] NULL,
        /// </summary>
        public Int32 QtVolume { get; set; }

        /// <summary>
        /// [QtPesoLiquido] [numeric](15, 3) NULL,
        /// </summary>
        public Decimal QtPesoLiquido { get; set; }

        /// <summary>
        /// [QtPesoBruto] [numeric](15, 3) NULL,
        /// </summary>
        public Decimal QtPesoBruto { get; set; }

        /// <summary>
        /// [CdLocalEstoque] [numeric](6, 0) NULL,
        /// </summary>
        public Int32 CdLocalEstoque { get; set; }

        /// <summary>
        /// [CdMotivoBloqueio] [numeric](6, 0) NULL,
        /// </summary>
        public Int32? CdMotivoBloqueio { get; set; }

        /// <summary>
        /// [CdMotivoRedirec] [numeric](6, 0) NULL,
        /// </summary>
        public Int32? CdMotivoRedirec { get; set; }

        /// <summary>
        /// [SubitemOrdemCgt] [int] NULL,
        /// </summary>
        public Int32? SubitemOrdemCgt { get; set; }

        /// <summary>
        /// [DtAtualizacao] [datetime] NULL,
        /// </summary>
        public DateTime DtAtualizacao { get; set; }

        /// <summary>
        /// [Usuario] [varchar](20) NULL,
        /// </summary>
        public String Usuario { get; set; }

        /// <summary>
        /// [NumeroLoteInterno] [varchar](20) NULL,
        /// </summary>
        public String NumeroLoteInterno { get; set; }

        /// <summary>
        /// [Turno] [int] NULL,
        /// </summary>
        public Int32 Turno { get; set; }

        /// <summary>
        /// [Situacao] [char](1) NULL,
        /// </summary>
        public String Situacao { get; set; }

        /// <summary>
        /// [CdItem] [numeric](6, 0) NULL,
        /// </summary>
        public Int32 CdItem { get; set; }


        #region "Campos Auxiliares"
        /// <summary>
        /// Display-only text for CdItem and for the Situacao code. CdEmpresa, CdFilial, SeqOC,
        /// SeqItemOC and SeqSubitemOC together place the row under its header and item.
        /// </summary>
        public String NomeItem { get; set; }
        public String DsSituacao { get; set; }
        #endregion
    }

    /// <summary>
    /// Objeto que retorna o cabeço e os itens da OC
    /// </summary>
    public class GeracaoOCDTO
    {
        /// <summary>
        /// Carries a whole OC generation in one object: the headers, their items, and the pallet
        /// and box rows. Pallets and boxes share the GeracaoOCPalete shape.
        /// </summary>
        public List<GeracaoOC> ListaOC { get; set; } = new List<GeracaoOC>();
        public List<GeracaoOCItem> ListaItens { get; set; } = new List<GeracaoOCItem>();
        /// <summary>
        /// Unlike ListaOC and ListaItens, these two lists start as null. Callers must assign them
        /// or check for null before adding to or enumerating them.
        /// </summary>
        public List<GeracaoOCPalete> ListaPaletes { get; set; }
        public List<GeracaoOCPalete> ListaCaixas { get; set; }
    }
}
