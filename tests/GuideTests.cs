/*
 * Drives a run through the Play harness and checks the two guide overlays: one line plus arrow
 * from the robot to the next energy cell, and a chain of lines joining the robot to every upcoming
 * cell. The tests read positions straight off the LineRenderer end points, so the guides must have
 * written them by the time the assertions run.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GuideTests
{
    [Fact]
    public void ClosestEnergyIndicator_ShowsALineFromTheRobotToTheNextCell_AFewSecondsIntoTheRun()
    {
        Play.Start();
        ClosestEnergyIndicator guide = Object.FindObjectOfType<ClosestEnergyIndicator>();
        LineRenderer line = guide.GetComponent<LineRenderer>();
        Renderer arrow = guide.GetComponentInChildren<ClosestEnergyArrows>().arrows[0];
        Play.Do("wait 1");
        // One second in, neither the line nor the arrow is on yet.
        Assert.False(line.enabled || arrow.enabled);

        Play.Until(() => line.enabled);
        Assert.True(arrow.enabled);
        Food next = null;
        Play.Until(() => (next = Play.Game.FoodManager.GetNextFood()) != null);
        Play.Do("wait 0.1");
        // The start is set in Update, before the level moves on in LateUpdate.
        Assert.Equal(guide.transform.position.x - Play.Run.CurrentSpeed * Time.deltaTime, line.GetPosition(0).x, 3);
        // Only the height is tied to the robot, and only to whole units; the x check above comes
        // from the guide's own transform.
        Assert.Equal(Dragon.Instance.transform.position.y, line.GetPosition(0).y, 0);
        Assert.Equal(next.transform.position, line.GetPosition(1));

        // Once the cell changes, the far end must move to the new next cell rather than stay on
        // the old one.
        Play.Until(() => Play.Game.FoodManager.GetNextFood() != next);
        Assert.Equal(Play.Game.FoodManager.GetNextFood().transform.position, line.GetPosition(1));

        Play.Die();
        Assert.False(line.enabled || arrow.enabled);
    }

    [Fact]
    public void PathIndicator_JoinsTheRobotAndTheCells_WithLinesSplitAtTheirMiddles()
    {
        Play.Start();
        Play.Until(() => Play.Game.FoodManager.GetUpcomingFoodsCount() >= 3);
        Play.Do("wait 4");

        LineHolderObject[] lines = Object.FindObjectOfType<PathIndicatorAlways>().GetComponentsInChildren<LineHolderObject>();
        LineHolderObject toRobot = lines[0];
        Food[] foods = Play.Game.FoodManager.GetAllFood();
        Assert.True(toRobot.startLine.enabled);
        Assert.Equal(Dragon.Instance.transform.position, toRobot.startLine.GetPosition(0));
        Assert.Equal(foods[0].transform.position, toRobot.endLine.GetPosition(1));
        Assert.Equal(toRobot.startLine.GetPosition(1), toRobot.endLine.GetPosition(0));
        // The point where the two halves meet is the exact midpoint: robot at y 0 and cell at y 4
        // give y 2.
        Assert.Equal((Dragon.Instance.transform.position + foods[0].transform.position) / 2, toRobot.startLine.GetPosition(1));

        LineHolderObject[] pairs = lines.Skip(1).Where(l => l.startLine.enabled).ToArray();
        // One enabled pair after the robot line for each gap between cells, so n cells give n - 1.
        Assert.Equal(foods.Length - 1, pairs.Length);
        Assert.Equal(foods[foods.Length - 1].transform.position, pairs.Last().endLine.GetPosition(1));
    }
}
