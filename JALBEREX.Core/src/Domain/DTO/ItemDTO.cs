/*
 * Wraps a single Item entity as a one-property data holder.
 */
using JALBEREX.Core.Domain.Entity;

namespace JALBEREX.Core.Domain.DTO
{
    public class ItemDTO
    {
        public Item Item { get; set; }
    }
}
