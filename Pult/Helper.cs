/*
 * Extension that turns an enum value into the text of its Description attribute, or its name when
 * the member has none.
 */
using System;
using System.ComponentModel;

namespace Pult
{
    public static class Helper
    {
        public static string GetDescription<T>(this T enumerationValue)
        where T : struct
        {
            Type type = enumerationValue.GetType();
            // The struct constraint also admits non-enum value types, so they are rejected here at
            // run time.
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }
            // Looks up the member named by ToString; a combined flags value such as "A, B" matches
            // no member and falls through to that name.
            var memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                var _Attribs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);
                if (_Attribs != null && _Attribs.Length > 0)
                {
                    return ((DescriptionAttribute)_Attribs[0]).Description;
                }
            }
            return enumerationValue.ToString();
        }
    }
}
