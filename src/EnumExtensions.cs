using System;
using System.ComponentModel;
using System.Reflection;

namespace Utils;

public static class EnumExtensions
{
    public static string GetDescription(this Enum enumValue)
    {
        // A value that is not a single named member, such as a combined flag, gives a null field
        // here, and falls back to ToString().
        var field = enumValue.GetType().GetField(enumValue.ToString());

        var attr = (DescriptionAttribute[])field?.GetCustomAttributes(typeof(DescriptionAttribute), false);

        if (attr is not null && 0 < attr.Length)
            return attr[0].Description;
        else
            return enumValue.ToString();
    }

    /// <summary>
    /// Matches the Description attribute, or the field name when there is none. An unmatched text
    /// returns default(T), the zero value.
    /// </summary>
    public static T GetValueFromDescription<T>(string description) where T : Enum
    {
        // GetFields also returns the compiler's value__ field, which has no Description, so it is
        // compared by name.
        foreach (var field in typeof(T).GetFields())
        {
            if (Attribute.GetCustomAttribute(field, typeof(DescriptionAttribute)) is DescriptionAttribute attribute)
            {
                if (attribute.Description == description)
                    return (T)field.GetValue(null);
            }
            else
            {
                if (field.Name == description)
                    return (T)field.GetValue(null);
            }
        }

        return default(T);
    }
}
