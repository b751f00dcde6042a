using System;

namespace JALBEREX.Common
{
    /// <summary>
    /// Names the source column (or the display text) of a property, field or enum member;
    /// ORMOracle maps result columns to properties by it.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; }
    }
}
