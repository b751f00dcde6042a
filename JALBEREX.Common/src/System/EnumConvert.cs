using System;
using System.Collections.Generic;
using System.Reflection;
using System.Collections.ObjectModel;

namespace System
{
    public static class CollectionExtensions
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, List<T> options)
        {
            foreach (T o in options)
            {
                collection.Add(o);
            }
        }

        public static void AddRange<T>(this ObservableCollection<T> collection, ObservableCollection<T> options)
        {
            foreach (T o in options)
            {
                collection.Add(o);
            }
        }
    }
    public static class EnumConvert
    {
        /// <summary>
        /// Convert a value to a specific Enum type
        /// </summary>
        public static T ToEnum<T>(this string value)
        {
            //Se o valor for nulo retorna o valor padrão do enum
            if (value == null)
            {
                return default(T);
            }
            // Throws if the text is not a member name or numeric value of T; matching is
            // case-sensitive, and a numeric string outside the defined members still parses.
            return (T)Enum.Parse(typeof(T), value);
        }

        /// <summary>
        /// Convert a Enum type to String Type
        /// </summary>
        public static string ToStringValue(this Enum value)
        {
            // Convert.ToInt32 throws OverflowException for enums backed by long or ulong values
            // beyond the Int32 range.
            int output = Convert.ToInt32(value);
            return output.ToString();
        }

        /// <summary>
        /// Convert a value of Enum to field representation
        /// </summary>
        public static string ToStringDescription(this Enum value)
        {

            string result = value.ToString();

            // For a flags combination or an undefined value, ToString gives no single field name,
            // so the lookup fails and an empty string is returned.
            FieldInfo field = value.GetType().GetRuntimeField(result);
            if (field == null)
            {
                return String.Empty;
            }
            var attributes = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
            // SingleOrDefault throws if the field carries more than one DescriptionAttribute.
            var attribute = System.Linq.Enumerable.SingleOrDefault(attributes) as System.ComponentModel.DescriptionAttribute;

            if (attribute != null)
            {
                result = attribute.Description;
            }

            return result;
        }
        /// <summary>
        /// Método acobertando uma classe estática de um Enum.
        /// </summary>
        /// <param name="obj">Enum</param>
        /// <returns>Lista de Enum</returns>
        public static List<EnumDto> ToObjectList(this Enum obj)
        {
            var lstEnumResult = new List<EnumDto>();

            // Lists every member of the enum type regardless of the value called on; aliases
            // sharing one number appear once per field.
            foreach (object @enum in Enum.GetValues(obj.GetType()))
            {
                // Id goes through the decimal string of ToStringValue, so the same Int32 limit
                // applies.
                lstEnumResult.Add(new EnumDto(int.Parse(((Enum)@enum).ToStringValue()), ((Enum)@enum).ToStringDescription()));
            }
            return lstEnumResult;
        }
    }
    /// <summary>
    ///     Classe DTO de resultado de uma Enum
    /// </summary>
    /// <history>
    ///     31/07/2013 - Criação
    /// </history>
    public class EnumDto
    {
        public long Id { get; set; }
        public string Name { get; set; }

        public EnumDto()
        {
        }

        public EnumDto(long id, string name)
        {
            this.Id = id;
            this.Name = name;
        }
        public override string ToString()
        {
            return Name;
        }
    }
}
