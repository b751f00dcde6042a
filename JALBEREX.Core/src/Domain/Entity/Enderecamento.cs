
namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Request to address a pallet to a storage position.
    /// </summary>
    public class Enderecamento
    {
        public int CdEmpresa { get; set; }

        public int CdFilial { get; set; }

        public string CdBarraPalete { get; set; }

        public int CdItem { get; set; }

        public int CdLocalEstocagem { get; set; }

        public int CdPosicao { get; set; }

        public int CdMotivo { get; set; }

        public string CdPrograma { get; set; }

        public string CdUsuario { get; set; }
    }
}
