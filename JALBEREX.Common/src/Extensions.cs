using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Newtonsoft.Json;

namespace JALBEREX.Common
{
    public static class Extensions
    {
        /// <summary>
        /// The message of the exception that carries it: wrappers (AggregateException,
        /// TargetInvocationException) are unwrapped to their inner exception.
        /// </summary>
        public static string NormalizedMessage(this Exception ex)
        {
            while ((ex is AggregateException || ex is TargetInvocationException) && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            return ex.Message;
        }

        /// <summary>
        /// Each word with its first letter in upper case and the rest in lower case, e.g.
        /// "JOAO DA SILVA" gives "Joao Da Silva".
        /// </summary>
        public static string Capitalize(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(value.ToLower());
        }

        /// <summary>
        /// Copy of the object's data as another type with the same members (e.g. an entity into
        /// its database subtype and back).
        /// </summary>
        public static T CloneData<T>(this object source)
        {
            if (source == null)
            {
                return default(T);
            }
            var settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, settings), settings);
        }

        /// <summary>
        /// The Description of the enum member, or its name when it has none.
        /// </summary>
        public static string GetDescription(this global::System.Enum value)
        {
            string name = value.ToString();
            FieldInfo field = value.GetType().GetField(name);
            if (field == null)
            {
                return name;
            }
            var description = field.GetCustomAttribute<DescriptionAttribute>(false);
            return description != null ? description.Description : name;
        }

        /// <summary>
        /// The items as one comma-separated text, e.g. ["A1", "B2"] gives "A1,B2".
        /// </summary>
        public static string GetString(this IEnumerable<string> values)
        {
            if (values == null)
            {
                return null;
            }
            return string.Join(",", values);
        }
    }
}
