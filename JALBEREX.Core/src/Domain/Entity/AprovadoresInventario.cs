/*
 * Holds one approver entry for an inventory: branch, inventory code, approver user and name,
 * sequence, approval kinds, status, date and note. None of its properties carries a Description
 * name.
 */
using JALBEREX.Common;
using JALBEREX.Core.Domain.Enum;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class AprovadoresInventario
    {
        public Filial Filial { get; set; }

        public int CodigoInventario { get; set; }

        public string UsuarioAprovador { get; set; }

        public string NomeUsuarioAprovador { get; set; }

        public int Sequencia { get; set; }

        public TipoAprovacaoInventarioEnum TipoAprovacao { get; set; }

        /// <summary>
        /// Uses the same enum type as TipoAprovacao, so both properties accept the same set of
        /// values.
        /// </summary>
        public TipoAprovacaoInventarioEnum TipoAprovador { get; set; }

        public int EfetivaAjusteFisico { get; set; }

        public int EfetivaAjusteContabil { get; set; }

        public StatusAprovacaoInventarioEnum StatusAprovacao { get; set; }

        public DateTime DataAprovacao { get; set; }

        public string Observacao { get; set; }
    }
}
