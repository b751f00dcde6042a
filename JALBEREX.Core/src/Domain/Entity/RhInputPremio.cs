using JALBEREX.Common;

namespace JALBEREX.Core.Domain.Entity
{
    /// <summary>
    /// Gets or sets RhInputPremio.
    /// </summary>
    public class RhInputPremio
    {

        /// <summary>
        /// Gets or sets CompanyGroup.
        /// </summary>
        [Description("companyGroup")]
        public int CompanyGroup { get; set; }

        /// <summary>
        /// Gets or sets CompanyId.
        /// </summary>
        [Description("companyId")]
        public int CompanyId { get; set; }

        /// <summary>
        /// Gets or sets EmployeeId.
        /// </summary>
        [Description("employeeId")]
        public string EmployeeId { get; set; }

        /// <summary>
        /// Gets or sets Value.
        /// </summary>
        [Description("value")]
        public decimal Value { get; set; }
    }
}
