/*
 * Groups source and destination Item entities with a list of Etiqueta records; no logic.
 */
using JALBEREX.Core.Domain.Entity;
using System.Collections.Generic;

namespace JALBEREX.Core.Domain.DTO
{
    public class ItemTransformadorDTC
    {
        public Item ItemOrigem { get; set; }
        public Item ItemDestino { get; set; }
        public List<Etiqueta> ListaEtiquetas { get; set; }
    }
}
