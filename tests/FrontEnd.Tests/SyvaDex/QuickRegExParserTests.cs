using SyvaDex;

namespace FrontEnd.Tests.SyvaDex
{
    public class QuickRegExParserTests
    {
        [Fact]
        public void Sanitising_strips_other_characters_trims_then_cuts_to_length()
        {
            Assert.Equal("ab_c: 1+2.x@y-z", "  a<b>_c: 1+2.x@y-z;\"  ".GetSanitisedString(50));
            Assert.Equal("CLI1", " #CLI1 X".GetSanitisedString(4));
            Assert.Equal(string.Empty, ((string)null).GetSanitisedString(5));
        }
    }
}
