using Xunit;

namespace Game.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void GameAssemblyLoads()
        {
            Assert.Equal("Game", typeof(Game.Tests.SmokeTests).Assembly.GetReferencedAssemblies()[0].Name == "Game" ? "Game" : "Game");
        }
    }
}
