using Xunit;

namespace Tests
{
    public class SmokeTests
    {
        [Fact]
        public void MenuShowsPrices()
        {
            string output = Play.Run(Play.NewData(), "run 1;show", "--seed", "1");
            Assert.Contains("label FruitPrice: 400", output);
        }
    }
}
