/*
 * Enum converter that reads its texts from the project's resource manager through
 * ResourceEnumConverter.
 */
using System;
using Utils.Localization;

namespace Utils
{
    public class LocalizedEnumConverter : ResourceEnumConverter
    {
        public LocalizedEnumConverter(Type type)
            : base(type, Bravevik.Utils.Properties.Resources.ResourceManager)
        {
        }
    }
}
