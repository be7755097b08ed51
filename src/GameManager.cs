using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Drives the match loop: bid round, then a turn for whichever side won the bid, then back to a bid
/// round until CheckForWinner reports a result.
/// </summary>
public class GameManager : MonoBehaviour
{
    //Helps in doing working with game board
    private GameManagerUtil _myUtil;

    //In case of a draw, player returns to bet as if it won so it can continue its play
    private int _playerWonBet;


    //Handles the entire menu
    private MenuManager _menuManager;



    void Awake()
    {
        // GameManagerUtil must sit on this same GameObject, and a MenuManager must exist at the
        // scene path "Managers/MenuManager", or these lookups fail.
        _myUtil = gameObject.GetComponent<GameManagerUtil>();
        _menuManager = GameObject.Find("Managers/MenuManager").GetComponent<MenuManager>();
    }


    // Start is called before the first frame update
    void Start()
    {
        //To be able to do tasks on the game board by ensuring connection with game objects( buttons and dropdown menus)
        _myUtil.SetManager(this);


    }

    // Update is called once per frame
    void Update()
    {
        
    }


    //Start the game for TUTORIAL
    public void StartTutorialGame()
    {

        //Reset board for the new game
        _myUtil.ResetGameBoard();

        //Display the board where game is played
        _myUtil.LaunchGameBoard();

        //Show the amount of money each player has
        _myUtil.LaunchTableSetup();


        //Start giving tutorial about how to play with bid round
        StartTutorialBidRound();

    }



    //Player has everything set up and any computer logic needed to help player can happen
    private void StartTutorialBidRound()
    {
 
        // The slider's maximum is reset from the player's current chips, so the player can never
        // bid more than they hold.
        _myUtil.ResetSlider();
        //Start ten second timer
        _myUtil.StartBidTimerWhenTold();

    }

    //Function called when player has gotten enough tutorials to proceed in a tutorial game
    //last means whether we are registering the last click of a player on a tutorial dialogue box to proceed to game
    public void TutorialNext(int last)
    {
        // A value of 1 ends the tutorial and starts the real bid timer and round wait; any other
        // value only advances the dialogue.
        _myUtil.GoTutorialNext(last);
    }




    //Start the game
    public void StartGame()
    {
        //Reset board for the new game
        _myUtil.ResetGameBoard();

        //Display the board where game is played
        _myUtil.LaunchGameBoard();

        //Show the amount of money each player has
        _myUtil.LaunchTableSetup();


        // The first bid round also runs CheckForWinner, which on a fresh board returns -1, so play
        // always starts with a bid.
        StartBidRound();

    }

    //Player has everything set up and any computer logic needed to help player can happen
    private void StartBidRound()
    {
        //Sees whether some one won the game
        int winner = _myUtil.CheckForWinner();

        // CheckForWinner returns -1 while play continues, 0 for a full board with no line, 1 for
        // the player and 2 for the bot.
        if (winner == -1) //Go to bid round, only of game isn't won yet
        {
            
            _myUtil.ResetSlider();

            // Start timer
            _myUtil.StartBidTimer();

            //Start procedure waiting for timer to get over
            StartCoroutine(WaitTillBidRoundOver());
        }
        else
        {
            //Show game has been won
            _myUtil.ShowWinner(winner);

            //Give gazettee three seconds to appear before showing round over card
            StartCoroutine(WaitToTellMenuManager(winner));

        }
        

    }

    //Make sure sound played in gazette before showing winner screen
    IEnumerator WaitToTellMenuManager(int winner)
    {
        // Four seconds matches the wait in ShowBlindPeopleVictory before the game board is hidden,
        // so the result screen appears after the board is gone.
        yield return new WaitForSeconds(4);
        // Receives the same 0, 1 or 2 code as CheckForWinner.
        _menuManager.ShowWinner(winner);

    }


    //Procedure begins before round can switch
    public IEnumerator WaitTillBidRoundOver()
    {
        //13 seconds
        yield return new WaitForSeconds(13);

        //Function where we see who won the bet round
        _playerWonBet = _myUtil.ShowBetWinner();


        //Show how much every one bid for
        yield return new WaitForSeconds(4);



        //If player is the one to have won round
        if (_playerWonBet == 1)
        {


            //Play sound for game beginning
            _myUtil._soundManager.TurnDecidedSound();


            //Switch to game board where user has decided how much to bid
            StartTurnRound();
        }
        else if( _playerWonBet == 0)
        {
            //Let the bot play
            //Fake bot playing by switching id booleans

            _myUtil.FakeBotMove();
        }
        else
        {
            //Draw

            StartBidRound();
        }
        
    }




    //Player has everything set up and any computer logic needed to help player can happen
    private void StartTurnRound()
    {

        //Only those places where cross can be placed should be enabled for clicks from the user
        _myUtil.SetBoardActivity();

        // If the player does not click a spot within six seconds, the Update timer in
        // GameManagerUtil ends the turn through EndTurn.
        _myUtil.StartTurnTimer();


    }





    //Id for the box selected by the user is received here
    public void MovePlayer(int spot)
    {
        // Buttons are disabled before anything else so a second click cannot mark another spot in
        // the same turn.
        _myUtil.SetBoardInactive();

        //Mark before on player side and also store it.
        _myUtil.MarkPlayer(spot);

        // The timer is interrupted after the mark, so the six-second timeout cannot also fire
        // EndTurn for this turn.
        _myUtil._soundManager.MoveMark();

        //Send message to stop timer
        _myUtil.InterruptTimer();


        //launch the wait round for successful user
        StartCoroutine(WaitTillTurnEnds());

    }


    //When the bot has managed to successfully move, we don't want to interrupt timer
    public void EndTurn()
    {


        // This path is also taken on player timeout, where the timer has already been stopped, so
        // the timer is not interrupted here.
        _myUtil.SetBoardInactive();

        //launch the wait round for successful bot
        StartCoroutine(WaitTillTurnEnds());
        

    }


    //Procedure begins before round can switch
    private IEnumerator WaitTillTurnEnds()
    {

        //3 seconds
        yield return new WaitForSeconds(3);



        // Each turn returns to StartBidRound, which checks for a winner before opening the next
        // bid.
        StartBidRound();
    }




}
