using JALBEREX.Common;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using DescriptionAttribute = JALBEREX.Common.DescriptionAttribute;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Photo of an inspection item. CdFoto is the file name; CaminhoFoto and FotoUpdated describe the
    /// local copy. A change of FotoUpdated is notified, so the row's upload icon follows it.
    /// </summary>
    public class EmbarqueLiberadoFotos : INotifyPropertyChanged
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

        private bool fotoUpdated;
        public bool FotoUpdated { get => fotoUpdated; set { fotoUpdated = value; OnPropertyChanged(); } }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
