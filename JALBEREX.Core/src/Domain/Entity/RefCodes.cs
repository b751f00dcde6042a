/*
 * Holds one reference-code row (low and high value, abbreviation, domain, meaning, type) and
 * formats it for display in ToString.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class RefCodes
    {
        [Description("rv_low_value")]
        public string LowValue { get; set; }
        [Description("rv_high_value")]
        public string HighValue { get; set; }
        [Description("rv_abbreviation")]
        public string Abbreviation { get; set; }
        [Description("rv_domain")]
        public string Domain { get; set; }
        [Description("rv_meaning")]
        public string Meaning { get; set; }
        [Description("rv_type")]
        public string Type { get; set; }

        public override string ToString()
        {
            // A null or empty LowValue shows only the abbreviation, or an empty string when
            // Abbreviation is null too.
            if (string.IsNullOrEmpty(LowValue))
                return Abbreviation ?? "";

            // LowValue is a string, so the {0:0} format has no effect and it prints as is, e.g.
            // "A" and "Ativo" give "A - Ativo".
            return string.Format("{0:0} - {1}", LowValue, Abbreviation);
        }

    }
}
