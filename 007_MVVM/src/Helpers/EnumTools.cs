using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Helpers
{
    /// <summary>
    /// Enum parsing for the names and numbers the program stores as text (settings, tree details, value types).
    /// Callable as static methods and as extension methods on string and int.
    /// </summary>
    public static class EnumTools
    {
        public static T ParseEnum<T>(this string value) where T : struct
        {
            return (T)Enum.Parse(typeof(T), value.Trim(), true);
        }

        public static T ParseEnum<T>(this int value) where T : struct
        {
            return (T)Enum.ToObject(typeof(T), value);
        }

        /// <summary>
        /// The member named (or numbered) by the text; when there is none, the enum's [DefaultValue] or its member -1
        /// (Default, ValueNaN, NON …), which is what the callers test for.
        /// </summary>
        public static T TryParseEnum<T>(this string value) where T : struct
        {
            if (value != null && Enum.TryParse(value.Trim(), true, out T result) && Enum.IsDefined(typeof(T), result))
            {
                return result;
            }
            return Fallback<T>();
        }

        /// <summary>
        /// Esonel measure keys ("RISO_LN", "rpe", "ValueRPE" …) against the members, ignoring case, '_', '-', blanks and a "Value" prefix.
        /// </summary>
        public static T TryParseEnumEsonel<T>(this string value) where T : struct
        {
            T result = TryParseEnum<T>(value);
            if (!Equals(result, Fallback<T>()) || value == null)
            {
                return result;
            }
            string key = Normalize(value);
            foreach (string name in Enum.GetNames(typeof(T)))
            {
                string member = Normalize(name);
                if (member == key || (member.StartsWith("value") && member.Substring(5) == key))
                {
                    return (T)Enum.Parse(typeof(T), name);
                }
            }
            return result;
        }

        public static List<T> GetEnumList<T>() where T : struct
        {
            return Enum.GetValues(typeof(T)).Cast<T>().ToList();
        }

        public static string GetDescription(Enum value)
        {
            FieldInfo field = value.GetType().GetField(value.ToString());
            var attribute = field?.GetCustomAttribute<DescriptionAttribute>();
            return attribute != null ? attribute.Description : value.ToString();
        }

        private static T Fallback<T>() where T : struct
        {
            var defaultValue = typeof(T).GetCustomAttribute<DefaultValueAttribute>();
            if (defaultValue?.Value is T fromAttribute)
            {
                return fromAttribute;
            }
            return (T)Enum.ToObject(typeof(T), -1);
        }

        private static string Normalize(string text)
        {
            return new string(text.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();
        }
    }
}
