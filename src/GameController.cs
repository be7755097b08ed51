using UnityEngine;

/// <summary>
/// Holds the turn state that GridSpace reads and writes, and hands itself to its grid spaces on
/// Awake so that SetSpace can reach it.
/// </summary>
public class GameController : MonoBehaviour
{
    public GridSpace[] gridSpaces;

    public int userTurnCount;
    public string playerSide;
    public int currentAmount;
    public bool biddingInProgress;

    void Awake()
    {
        foreach (GridSpace space in gridSpaces)
        {
            space.SetGameControllerReference(this);
        }
    }

    // The user's turn is over, so no other spot is marked until the count is 1 again.
    public void EndTurn()
    {
        userTurnCount = 0;
    }
}
