/*
 * Checks the StringTable resources through reflection. The first test takes every public static
 * string property, requires exactly 785 of them, requires each to be non-empty, and pins one known
 * value. The second walks every Language value, builds a CultureInfo from its Description, sets it
 * as StringTable.Culture, and expects the culture name to round-trip and a sample lookup to still
 * give the English text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Xunit;

namespace LangResources.Tests
{
    public class StringTableTests
    {
        [Fact]
        public void EveryStringPropertyFindsItsEntry()
        {
            var properties = typeof(StringTable).GetProperties(BindingFlags.Public | BindingFlags.Static)
                .Where(p => p.PropertyType == typeof(string)).ToList();

            Assert.Equal(785, properties.Count);
            foreach (var property in properties)
                Assert.False(string.IsNullOrEmpty((string)property.GetValue(null)), property.Name);
            Assert.Equal("Air flow dir", StringTable.AirFlowDir);
        }

        [Fact]
        public void EveryLanguageIsACultureThatFallsBackToTheTable()
        {
            try
            {
                foreach (Language language in Enum.GetValues(typeof(Language)))
                {
                    var description = (DescriptionAttribute)typeof(Language).GetField(language.ToString())
                        .GetCustomAttribute(typeof(DescriptionAttribute));
                    StringTable.Culture = new CultureInfo(description.Description);

                    Assert.Equal(description.Description, StringTable.Culture.Name);
                    Assert.Equal("Air flow", StringTable.AirFlow);
                }
            }
            finally
            {
                // Reset so the culture set in the loop does not carry over into other tests that
                // read the static StringTable.
                StringTable.Culture = null;
            }
        }
    }
}
