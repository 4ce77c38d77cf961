using Xunit;

public class ReviveTests
{
    [Fact]
    public void ReviveCostStepsUpPerRevive_AndStaysAtTheLastStep()
    {
        Play.Boot();
        int[] costs = Play.Game.ConfigValues.ReviveEnergyCosts;
        for (int used = 0; used < costs.Length + 2; used++)
        {
            Play.Run.numberOfRevivesUsed = used;
            Assert.Equal(costs[System.Math.Min(used, costs.Length - 1)], Play.Game.GetNextReviveCost());
        }
    }
}
