/*
 * Checks which values CopyObject carries from a source to a target whose same-named properties
 * differ in type and writability.
 */
using LANNETRA.Common.Helpers;
using Xunit;

namespace LANNETRA.Tests
{
    // ConvertTo.CopyClass copies the properties that the destination has, can write and can hold.
    public class ConvertToTests
    {
        class Source
        {
            public string Nombre { get; set; } = "Nord";
            public string ID { get; set; } = "7";
            public string Sigla { get; set; } = "N";
        }

        class Target
        {
            public string Nombre { get; set; }
            public int ID { get; set; }
            public string Sigla => "S";
        }

        [Fact]
        public void CopyObjectSkipsReadOnlyPropertiesAndPropertiesOfAnotherType()
        {
            var target = new Target();

            ConvertTo.CopyClass.CopyObject(new Source(), ref target);

            Assert.Equal("Nord", target.Nombre);
            // ID is the string "7" in Source but an int in Target, so it is skipped rather than
            // parsed and keeps its default 0.
            Assert.Equal(0, target.ID);
            // Sigla has no setter in Target, so it still returns "S" and not the source's "N".
            Assert.Equal("S", target.Sigla);
        }
    }
}
