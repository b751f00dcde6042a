/*
 * A pallet number and its list of box numbers, with company, branch, user, program and a text
 * naming the third-party equipment involved.
 */
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class PaleteAutomacao
    {
        public string NrPalete { get; set; }

        /// <summary>
        /// Not initialised here, so it stays null until assigned.
        /// </summary>
        public List<CaixaAutomacao> Caixas { get; set; }

        public int CdEmpresa { get; set; }

        public int CdFilial { get; set; }

        public string CdUsuario { get; set; }

        public string CdPrograma { get; set; }

        public string DsEquipamentoTerceiro { get; set; }
    }

    public class CaixaAutomacao
    {
        public string NrCaixa { get; set; }
    }

}
