/*
 * Describes a stock location: a code, a description, the branch as a Filial object and a set of
 * settings. It displays itself as code and description.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class LocalEstoque
    {
        /// <summary>
        /// The Description names here repeat the property names in PascalCase, unlike the
        /// snake_case names on the other entities. CdSublocalEstoque is tagged
        /// CodigoSublocalEstoque.
        /// </summary>
        [Description("Codigo")]
        public int Codigo { get; set; }

        [Description("Descricao")]
        public string Descricao { get; set; }

        [Description("")]
        public DateTime DataAtualizacao { get; set; }

        [Description("")]
        public string IdUsuario { get; set; }

        [Description("")]
        public Filial Filial { get; set; }

        /// <summary>
        /// Some of these settings are strings and others are ints, and this class does not fix
        /// which values they accept.
        /// </summary>
        [Description("")]
        public string PermiteCrossDocking { get; set; }

        [Description("")]
        public string LocalEstoqueCSCA { get; set; }

        [Description("")]
        public int EstoqueTemporario { get; set; }

        [Description("")]
        public string MovimentoTransito { get; set; }

        [Description("")]
        public string EmiNfsRemessaArm { get; set; }

        [Description("")]
        public int LocalEstoqueVinculo { get; set; }

        [Description("")]
        public int IntegracaoBltIvnOcg { get; set; }

        [Description("")]
        public int PermiteEntradaTransito { get; set; }

        [Description("CodigoSublocalEstoque")]
        public int CdSublocalEstoque { get; set; }

        public override string ToString()
        {
            // Code 3 with description "A" renders as "3 - A". A null Descricao leaves "3 - ".
            return $"{Codigo} - {Descricao}";
        }
    }
}
