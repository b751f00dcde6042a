/*
 * Carries the settings of one platform record: identity and branch fields, stock-location codes,
 * boolean switches and a program code. It also holds a connection string and a collection of
 * IEstocagemFisica, which have no Description attribute. Identity rests on Codigo alone, because
 * Equals and GetHashCode both use only that value. Two instances with the same Codigo but
 * different branch or settings therefore count as equal in sets and as dictionary keys.
 */
using JALBEREX.Common;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class Plataforma : IPlataforma
    {
        #region Propriedades

        [Description("cd_plataforma")]
        public int Codigo { get; set; }
        [Description("ds_plataforma")]
        public string Descricao { get; set; }
        [Description("id_checa_primaria")]
        public string IdChecaPrimaria { get; set; }
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }
        [Description("cd_filial")]
        public int CdFilial { get; set; }
        [Description("nm_filial")]
        public string NmFilial { get; set; }
        [Description("ds_Localizacao")]
        public string DsLocalizacao { get; set; }
        [Description("id_situacao")]
        public bool IdStatus { get; set; }

        #endregion

        #region Herança
        #endregion

        #region Interfaces
        #endregion

        [Description("cd_estoque_mp")]
        public int CdEstoqueMP { get; set; }

        [Description("cd_estoque_insumo")]
        public int CdEstoqueInsumo { get; set; }

        [Description("cd_estoque_embalagem")]
        public int CdEstoqueEmbalagem { get; set; }

        [Description("cd_estoque_producao")]
        public int CdEstoqueProducao { get; set; }

        [Description("id_tipo_movimento")]
        public int IdTipoMovimento { get; set; }

        [Description("id_perc_pesagemvp")]
        public int IdPercentualVariacaoVP { get; set; }

        [Description("id_efetua_pesagem")]
        public bool IdEfetuaPesagem { get; set; }
        
        [Description("id_aponta_producao")]
        public bool IdApontaProducao { get; set; }
        
        [Description("id_paletizacao")]
        public bool IdPaletizacao { get; set; }
        
        [Description("id_enderecar")]
        public bool IdEnderecar { get; set; }
        
        [Description("cd_estocagem_posicao")]
        public int CdPosicaoEstocagem { get; set; }

        [Description("id_imprimir_volume")]
        public bool IdImprimirVolume { get; set; }

        [Description("id_aponta_consumo_automatico")]
        public bool IdApontaConsumoAutomatico { get; set; }

        [Description("cd_programa")]
        public string CdPrograma { get; set; }
        
        /// <summary>
        /// Unlike the fields above, DsStringConexao and Camaras carry no Description attribute.
        /// </summary>
        public string DsStringConexao { get; set; }

        public IEnumerable<IEstocagemFisica> Camaras { get; set; }

        #region Métodos Publicos

        public override string ToString()
        {
            // The {0:0} format prints the int as a plain whole number, e.g. Codigo 7 and Descricao
            // "Linha 1" give "7 - Linha 1".
            return string.Format("{0:0} - {1}", Codigo, Descricao);
        }
        public override bool Equals(object obj)
        {
            // The as cast gives null for a null argument or any non-Plataforma object, so Equals
            // returns false for those. A subclass instance still passes the cast and is compared
            // by Codigo only.
            Plataforma plataforma = obj as Plataforma;
            return plataforma != null &&
                   Codigo == plataforma.Codigo;
        }
        public override int GetHashCode()
        {
            // Both this hash and Equals depend only on Codigo, so they stay consistent.
            // int.GetHashCode returns the value itself, and the addition wraps silently under C#'s
            // default unchecked arithmetic.
            return 282010879 + Codigo.GetHashCode();
        }

        #endregion

        #region Métodos Privados
        #endregion
    }
}
