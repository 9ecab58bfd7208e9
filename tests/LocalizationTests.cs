/*
 * Checks two enum type converters on a private State enum. LocalizedEnumConverter is built from
 * the type alone and maps the values to their names and back. ResourceEnumConverter takes a
 * ResourceManager, shows a resource's text where GetString returns one and the member name where
 * it returns null, and converts either kind of text back to the value.
 */
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using Utils.Localization;
using Xunit;

namespace Utils.Tests
{
    public class EnumConverterTests
    {
        private enum State { Running, Idle }

        /// <summary>
        /// Resources with a display text for Idle alone.
        /// </summary>
        private class IdleTextResources : ResourceManager
        {
            /// <summary>
            /// Gives "Waiting" for the name "Idle" and null for every other name, so Running falls
            /// back to its own name.
            /// </summary>
            public override string GetString(string name, CultureInfo culture) => name == "Idle" ? "Waiting" : null;
        }

        [Fact]
        public void LocalizedEnumConverter_UsesTheLibraryResources()
        {
            var converter = new LocalizedEnumConverter(typeof(State));
            Assert.Equal("Running", converter.ConvertToString(State.Running));
            Assert.Equal("Idle", converter.ConvertToString(State.Idle));
            Assert.Equal(State.Running, converter.ConvertFromString("Running"));
        }

        [Fact]
        public void ResourceEnumConverter_ResourceTextOrNameBothWays()
        {
            TypeConverter converter = new ResourceEnumConverter(typeof(State), new IdleTextResources());
            Assert.Equal("Waiting", converter.ConvertToString(State.Idle));
            Assert.Equal("Running", converter.ConvertToString(State.Running));
            // The reverse lookup accepts the display text "Waiting" as well as member names.
            Assert.Equal(State.Idle, converter.ConvertFromString("Waiting"));
            Assert.Equal(State.Running, converter.ConvertFromString("Running"));
        }
    }
}
