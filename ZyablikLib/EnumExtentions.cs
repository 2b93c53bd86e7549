/*
 * Provides case-insensitive string-to-enum parsing and lookup of an enum member's Description
 * text.
 */
using System;
using System.ComponentModel;

namespace ZyablikLib
{
    public static class StringExtentions
    {
        public static T ToEnum<T>(this string value)
        {
            // Matching ignores case, so "gamma" and "GAMMA" give the same member. An unknown name
            // throws ArgumentException.
            return (T)Enum.Parse(typeof(T), value, true);
        }
    }

    public static class EnumExtentions
    {
        public static string GetDescriptionAttr<T>(this T source)
        {
            string result = null;

            // Finds the enum field whose name matches ToString and returns its first Description
            // text, or the member name when the field has no Description attribute.
            var fi = source.GetType().GetField(source.ToString());

            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            if (attributes != null && attributes.Length > 0) result = attributes[0].Description;
            else result = source.ToString();

            return result;
        }
    }
}
