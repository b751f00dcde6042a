using System;
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace JALBEREX.Common
{
    public static class EnumExtensions
    {
        /// <summary>
        /// The Description of the member's [Display], else the member name.
        /// </summary>
        public static string GetDisplay(this global::System.Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            var display = field?.GetCustomAttribute<DisplayAttribute>(false);
            return display?.GetDescription() ?? name;
        }

        /// <summary>
        /// The member whose GetDisplay text equals the given text; an unknown text throws.
        /// </summary>
        public static T GetEnumFromDescription<T>(string description) where T : struct, global::System.Enum
        {
            foreach (T value in global::System.Enum.GetValues(typeof(T)))
            {
                if (value.GetDisplay() == description)
                {
                    return value;
                }
            }
            throw new ArgumentException($"{description} não pertence a {typeof(T).Name}.", nameof(description));
        }
    }
}
