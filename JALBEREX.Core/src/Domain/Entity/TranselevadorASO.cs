/*
 * Four plain properties with no attributes or logic: a site, a container code and type, and a
 * reception date and time.
 */
using JALBEREX.Common;
using System;

namespace JALBEREX.Core.Domain.Entity
{
    public class TranselevadorASO
    {
        public string Site { get; set; }

        public string ContainerCode { get; set; }

        public string ContainerType { get; set; }

        public DateTime ReceptionDate { get; set; }
    }
}
