
namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Image (ZPL ~DG download) used by a label. Loaded by column name, not by description.
    /// </summary>
    public class ImagensEtiqueta
    {
        public int CdImagem { get; set; }

        public string ArquivoImagem { get; set; }

        public string DsVariavelImpressao { get; set; }

        public int IdImagemEnviada { get; set; }

        /// <summary>
        /// Image name on the printer: the code padded with zeros to the 8 characters a ZPL object name
        /// may have. Example: 15 gives "00000015".
        /// </summary>
        public string CdImagemPadLeft => CdImagem.ToString().PadLeft(8, '0');
    }
}
