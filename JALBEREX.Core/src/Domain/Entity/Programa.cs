using JALBEREX.Common;
using System;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class Programa : IPrograma
    {
        #region Propriedades

        [Description("cd_modulo_prc_grn")]
        public int CdModulo { get; set; }
        [Description("cd_programa")]
        public string Codigo { get; set; }
        [Description("ds_programa")]
        public string Descricao { get; set; }
        /// <summary>
        /// Drops the code's "JALBEREX" prefix (eight characters) and strips "COL-" from Descricao;
        /// Codigo shorter than eight characters throws, and a null Codigo or Descricao throws.
        /// </summary>
        public string NmProgramaLabel { get => Codigo.Remove(0, 8)+ " - " + Descricao.Replace("COL-", string.Empty).Capitalize(); }
        public string ViewType { get; set; }
        public string ViewModelType { get; set; }
        #endregion

        #region Herança

        #endregion

        #region Interfaces

        #endregion

        #region Métodos Publicos

        #endregion

        #region Métodos Privados

        #endregion
    }
}
