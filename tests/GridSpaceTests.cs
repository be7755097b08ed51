/*
 * Builds a two-spot board by hand, outside any scene, and checks that one player mark uses up the
 * turn, so pressing a second spot in the same turn changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GridSpaceTests : GameTest
{
    [Fact]
    public void MarksItsSpotOnceATurn()
    {
        Engine.Reset();
        var controllerObject = new GameObject("GameController");
        GameController controller = controllerObject.AddComponent<GameController>();
        var spaces = new GridSpace[2];
        for (int i = 0; i < 2; i++)
        {
            var spot = new GameObject("Spot" + i);
            spaces[i] = spot.AddComponent<GridSpace>();
            spaces[i].button = spot.AddComponent<Button>();
            spaces[i].buttonText = spot.AddComponent<Text>();
        }
        controller.gridSpaces = spaces;
        controller.playerSide = "X";
        controller.userTurnCount = 1;
        controller.currentAmount = 30;
        Engine.Frame();

        // The first SetSpace writes side X, zeroes the 30-chip bid amount, opens bidding and drops
        // userTurnCount from 1 to 0. So the second SetSpace runs with no turn left, and spot 1
        // stays blank and clickable.
        spaces[0].SetSpace();
        spaces[1].SetSpace();

        Assert.Equal("X", spaces[0].buttonText.text);
        Assert.False(spaces[0].button.interactable);
        Assert.Equal(0, controller.currentAmount);
        Assert.True(controller.biddingInProgress);
        Assert.Equal(0, controller.userTurnCount);
        Assert.Equal("", spaces[1].buttonText.text);
        Assert.True(spaces[1].button.interactable);
    }
}
