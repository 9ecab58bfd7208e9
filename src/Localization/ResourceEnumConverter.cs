/*
 * Lets a type converter show enum values as localized text. GetText looks up the value's name in
 * the resource manager for the given culture and falls back to the name itself. ConvertTo uses it
 * for strings, and ConvertFrom searches the enum values for the one whose text matches, so both
 * directions share one lookup.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;

namespace Utils.Localization
{
    /// <summary>
    /// Shows an enum value as the resource string named after it, or as its name where the
    /// resources have none, and converts that text back to the value.
    /// </summary>
    public class ResourceEnumConverter : EnumConverter
    {
        private readonly ResourceManager _resource_manager;

        public ResourceEnumConverter(Type type, ResourceManager resource_manager)
            : base(type)
        {
            _resource_manager = resource_manager;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Other destination types, null and values of other types are left to EnumConverter.
            if (destinationType == typeof(string) && value != null && value.GetType() == EnumType)
            {
                return GetText(value, culture);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                // This is a linear scan: when two values share a text, the first one in GetValues
                // order wins. Text that matches no value goes to the base converter.
                foreach (object enum_value in Enum.GetValues(EnumType))
                {
                    if (GetText(enum_value, culture) == text)
                    {
                        return enum_value;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        private string GetText(object value, CultureInfo culture)
        {
            string name = value.ToString();
            return _resource_manager.GetString(name, culture) ?? name;
        }
    }
}
