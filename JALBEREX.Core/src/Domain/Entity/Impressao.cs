using System.Collections.Generic;
using JALBEREX.Core.Domain.Business;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// A print job ready to be filled: the label body (Parametros), its parameters, images and item
    /// variables. EtiquetaImpressao holds the filled ZPL when it is only built, not sent. The lists
    /// start empty, so a job built without images or item variables prints without them.
    /// </summary>
    public class Impressao
    {
        public int CdEtiqueta { get; set; }

        public int CdItem { get; set; }

        public int CdTipoEtiqueta { get; set; }

        public string NmEtiqueta { get; set; }

        public string Parametros { get; set; }

        public string EtiquetaImpressao { get; set; }

        public List<ImagensEtiqueta> ListaImagem { get; set; } = new List<ImagensEtiqueta>();

        public List<ParametrosEtiqueta> ListaParametros { get; set; } = new List<ParametrosEtiqueta>();

        public List<VariavelItem> ListaVariavelItem { get; set; } = new List<VariavelItem>();
    }
}
