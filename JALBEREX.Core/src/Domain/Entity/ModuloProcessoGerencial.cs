/*
 * Describes a management-process module that can nest submodules through CdModuloPai and
 * ListaSubModulos, list its programs, and expose a capitalized description for display.
 */
using JALBEREX.Common;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.Entity
{
    public class ModuloProcessoGerencial : IModuloProcessoGerencial
    {
        #region Propriedades

        [Description("cd_processo_gerencial")]
        public string CdProcessoGerencial { get; set; }

        [Description("cd_modulo_prc_grn")]
        public int Codigo { get; set; }

        [Description("ds_modulo_prc_grn")]
        public string Descricao { get; set; }

        [Description("cd_mod_prc_grn_pai")]
        public int CdModuloPai { get; set; }

        /// <summary>
        /// Neither list is created here, so both stay null until a caller assigns them.
        /// </summary>
        public List<IModuloProcessoGerencial> ListaSubModulos { get; set; }

        public List<IPrograma> ListaProgramas { get; set; }

        public string DescricaoLabel
        {
            get
            {
                return this.Descricao.Capitalize();
            }
        }

        #endregion
    }
}
