/*
 * Holds a manufacturer's nullable supplier, establishment and document codes, the document series
 * and the supplier name, with no Description tags.
 */
using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    public class InspecaoFabricante
    {
        public int? CdFornFabricante { get; set; }

        public int? CdEstabFornFabricante { get; set; }
        
        public int? CdDocFabricante { get; set; }

        public string CdSerieDocFabricante { get; set; }

        public string NmFornecFabricante { get; set; }

    }
}
