using System;
using System.Runtime.InteropServices;
using Xunit;
using ZaltaRen;

namespace Forge.Tests
{
    public class ScriptApiTests
    {
        [Fact]
        public void DecibelHelpersAtTheirEdges()
        {
            Assert.Equal(0.0, SfHelpers.RatioTodB(1.0));
            Assert.Equal(-96.0, SfHelpers.RatioTodB(0.0));
            Assert.Equal(-6.02, SfHelpers.RatioTodB(0.5), 2);
            Assert.Equal("-Inf dB", SfHelpers.RatioTodBString(0.0));
            Assert.Equal(1.0, SfHelpers.dBToRatio(0.0));
            Assert.Equal(0.0, SfHelpers.dBToRatio(-96.0));
            Assert.Equal(0.501, SfHelpers.dBToRatio(-6.0), 3);
            // dBToString uses a strict less-than: the floor itself still prints as a number.
            Assert.Equal("-Inf dB", SfHelpers.dBToString(-96.5));
            Assert.NotEqual("-Inf dB", SfHelpers.dBToString(-96.0));
        }
    }
}
