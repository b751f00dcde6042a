using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Photo of an inspection item. CdFoto is the file name; CaminhoFoto and FotoUpdated describe the
    /// local copy.
    /// </summary>
    public class EmbarqueLiberadoFotos
    {
        [Description("cd_empresa")]
        public int CdEmpresa { get; set; }

        [Description("cd_filial")]
        public int CdFilial { get; set; }

        [Description("cd_ordem_cgt")]
        public int CdOrdemCgt { get; set; }

        [Description("cd_fluxo")]
        public int CdFluxo { get; set; }

        [Description("cd_item")]
        public int CdItem { get; set; }

        [Description("sequencia")]
        public int Sequencia { get; set; }

        [Description("cd_foto")]
        public string CdFoto { get; set; }

        public string CaminhoFoto { get; set; }

        public bool FotoUpdated { get; set; }
    }
}
