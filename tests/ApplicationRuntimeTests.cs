/*
 * Checks that Token and the "Token" dictionary entry hold one value in both directions, and that
 * clearing it reads back as empty.
 */
using Xunit;

namespace Common.Tests
{
    public class ApplicationRuntimeTests
    {
        [Fact]
        public void TokenIsOneValueUnderBothNames()
        {
            dynamic token;
            ApplicationRuntime.Token = "abc";
            Assert.True(ApplicationRuntime.Environment.TryGetValue("Token", out token));
            Assert.Equal("abc", (string)token);

            ApplicationRuntime.Environment["Token"] = "def";
            Assert.Equal("def", ApplicationRuntime.Token);

            // The setter stores null under the key rather than removing it.
            ApplicationRuntime.Token = null;
            ApplicationRuntime.Environment.TryGetValue("Token", out token);
            Assert.True(string.IsNullOrEmpty(token));
        }
    }
}
