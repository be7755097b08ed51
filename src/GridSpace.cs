/*
 * A board cell that, when the controller's turn count is 1, stamps the player's side on itself,
 * locks, and returns control for a new bid round.
 */
using UnityEngine;
using UnityEngine.UI;

public class GridSpace : MonoBehaviour
{
    public Button button;
    public Text buttonText;

    private GameController gameController;


    public void SetSpace()
    {

        if (gameController.userTurnCount == 1)
        {
            buttonText.text = gameController.playerSide;
            button.interactable = false;
            gameController.currentAmount = 0;
            gameController.biddingInProgress = true;
            gameController.EndTurn();
        }
    }


    /// <summary>
    /// Must run before SetSpace, which reads this reference.
    /// </summary>
    public void SetGameControllerReference(GameController controller)
    {
        gameController = controller;
    }
}
