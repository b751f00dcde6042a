namespace JALBEREX.Common
{
    /// <summary>
    /// Interface para definição de uma Empresa
    /// </summary>
    public interface IEmpresa
    {
        /// <summary>
        /// Company code is decimal here, while other contracts use int for CdEmpresa.
        /// </summary>
        decimal nCdEmpresa { get; set; }
        string cSgEmpresa { get; set; }
        string cNmEmpresa { get; set; }
    }
}
