/*
 * Minimal IProcessoGerencial implementation holding a string code and description, with no
 * behaviour.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class ProcessoGerencial : IProcessoGerencial
    {
        public string Codigo { get; set; }

        public string Descricao { get; set; }
    }
}
