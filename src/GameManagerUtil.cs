using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;


/// <summary>
/// Holds the board state, chip counts, bid and move timers, and bet animations that GameManager
/// sequences.
/// </summary>
public class GameManagerUtil : MonoBehaviour
{
   
    //Round board where game is played
    public GameObject _roundBoard;



    //Bet board where the bet slider is and also the bet timer
    public GameObject _betBoard;


    //Move board where the move buttons are and also the move timer
    public GameObject _moveBoard;

    /// <summary>
    /// Plays the Won, Lost or Draw banner after each bid comparison.
    /// </summary>
    public Animator _betWonLost;

    /// <summary>
    /// Shows the bot's bid when the player loses a bid, because the player receives that amount.
    /// </summary>
    public Text _betLostText;
    
    //Deals with  Tutorials
    public Animator _tutorials;

    //Shows who won dagger thrusting
    public Animator _player;
    /// <summary>
    /// Plays the bot's Bet animation alongside the player's when bids are revealed.
    /// </summary>
    public Animator _opponent;

    /// <summary>
    /// Animated each time the board buttons are enabled for a player move.
    /// </summary>
    public Animator _paper;

    //Animator on whole game board
    public Animator _gameBoard;

    // Animator on betting slider, will be helpful in checking and closing whatever has been opened so that no touches from user happen prematurely
    public Animator _betSlider;


    //Animator controlling the gun
    public Animator _gunTimer;

    //Children of gun timer for the various bullets that come with each tick
    public GameObject[] _gunBullets;


    //Helps in completing slider manipulations off this function
    public SliderScript _sliderScript;


    //animator controling the visibility of what the booth looks like
    public Animator _tableSetup;

    //Text where player bet is shown
    public Text _playerBetText;

    //Text where opponent bet amount is shown
    public Text _botBetText;


    //Text for total chips owned by player
    public Text _playerChipsText;

    //Text for total chips owned by opponent
    public Text _botChipsText;



    //Mode of delivering info on checking victory, elements arranged in sets of three, sets are for individual rows, columns and major diagonals
    public Animator[] _spots;


    //Buttons on the board that need activity when player can make a choice to place what he wants
    public GameObject[] _boardButtons;


    //Crosses placed by the player on the board
    public GameObject[] _zeroes;



    //Crosses placed by the bot on the board
    public GameObject[] _katas;

    /// <summary>
    /// Indexed by GetIndexFromValue, so it needs at least 36 entries, from 0 to 35.
    /// </summary>
    public GameObject[] _playerStash;

    /// <summary>
    /// Same indexing and size rule as _playerStash.
    /// </summary>
    public GameObject[] _opponentStash;

    /// <summary>
    /// Shows the player's bid chips in the pot, indexed by GetIndexFromValue.
    /// </summary>
    public GameObject[] _playerBetStash;

    /// <summary>
    /// Shows the bot's bid chips in the pot, indexed by GetIndexFromValue.
    /// </summary>
    public GameObject[] _opponentBetStash;

    //Sound manager helps in availing sound effects
    public SoundManager _soundManager;

    //Has data about player chips
    public MenuManagerUtil _menuUtil;

    //Tracks match progress and sends data off to analytics
    public AnalyticsManager _analyticsManager;


    /// <summary>
    /// Set through SetManager in GameManager.Start; EndTurn and WaitTillBidRoundOver are called
    /// back through it.
    /// </summary>
    private GameManager _myManager;



    //Bot's move stored in an array, 0 spot is for bet and 1 is for move
    private int[] _botMove = new int[2];

    //Receives bot moves from a different class
    private MoveBot _moveBot;


    /// <summary>
    /// Fixed from the slider when the bid timer finishes and compared with _botMove[0].
    /// </summary>
    private int _playerBid;

    //Helps in decipher who has won the game
    private int[] _boardStat = new int[9];


    //Tutorials will be an animator with all the others being game objects


    //Money data
    private int _playerChips;
    /// <summary>
    /// Starts at 100 for each side in ResetGameBoard, so the total of both sides stays at 200.
    /// </summary>
    private int _botChips;



    /// <summary>
    /// While true, Update runs the six-second move timer.
    /// </summary>
    public bool _timerOn;


    //For the bullet timer
    private float _turnTimer;

    /// <summary>
    /// Accumulates time between clicks and is reset each time it passes one second, so the gun
    /// clicks once per second.
    /// </summary>
    private float _clickTimer;


    //Will help in performing a blind victory on important boxes
    private int _winPattern;



    //LISTS OF ALL BETS AND MOVES
    private List<int> _botBets;
    /// <summary>
    /// One entry per bid round, in the same order as _botBets.
    /// </summary>
    private List<int> _userBets;
    /// <summary>
    /// Holds one entry per turn, either a spot 0-8 or -1 for a drawn bid or a missed move.
    /// </summary>
    private List<int> _moves;


    /// <summary>
    /// AnalyticsManager must exist at the scene path "Managers/AnalyticsManager", and MoveBot must
    /// sit on this GameObject.
    /// </summary>
    void Awake()
    {
        _analyticsManager = GameObject.Find("Managers/AnalyticsManager").GetComponent<AnalyticsManager>();
        _moveBot = gameObject.GetComponent<MoveBot>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Only the player's move turn uses this frame timer; the bid timer runs as the BidTimer
        // coroutine.
        if (_timerOn)
        {
            _turnTimer += Time.deltaTime;
            _clickTimer += Time.deltaTime;


            // Six seconds to move; past three seconds the hurry sound plays every frame until the
            // move or timeout.
            if (_turnTimer > 6)
            {
                _timerOn = false;



                //User not able to place a crosss on time
                _analyticsManager.LogMoveNotPlaced();

                // A missed move is logged as -1 so _moves keeps one entry per turn.
                _moves.Add(-1);

                // The missed move is handled by ClearGun, which shows the last bullet and fires
                // instead of hiding the gun.
                StartCoroutine(ClearGun());

                // The timer was switched off first, so this runs once per timeout.
                _myManager.EndTurn();


            }
            else if(_turnTimer > 3)
            {

                _soundManager.PlayHurryTimer();

            }

            if (_clickTimer > 1)
            {
                _clickTimer = 0;

                _gunTimer.SetTrigger("Click");

                _soundManager.TimerSound();


                // At the first click _turnTimer is just over 1, giving index 0; each later click
                // fills the next bullet, and index 5 is filled by ClearGun.
                _gunBullets[(int)(_turnTimer - 1)].SetActive(true);
            }
           
        }
    }

    //Timer has become zero
    IEnumerator ClearGun()
    {
        _gunTimer.SetTrigger("Click");
        // ClearGun fills the sixth bullet, which Update never reaches before timing out.
        _gunBullets[5].SetActive(true);

        yield return new WaitForSeconds(0.4f);

        _soundManager.StopHurryTimer();


        _gunTimer.SetTrigger("Shoot");

        //Row clearing sound
        _soundManager.ShootSound();


        // The shell sound follows the shot by 0.13 seconds.
        yield return new WaitForSeconds(0.2f - 0.07f);


        _soundManager.FallingShellSound();


        //Hold still for a moment
        yield return new WaitForSeconds(1);


        _gunTimer.SetTrigger("Hide");


        //Hold still for a moment
        yield return new WaitForSeconds(1);

        // The gun is deactivated after the Hide animation has had a second to play.
        _gunTimer.gameObject.SetActive(false);

    }










    //Will help in doing all board tasks in this class
    public void SetManager(GameManager manager)
    {
        // Must be called before any round starts, since EndTurn and WaitTillBidRoundOver are
        // reached through _myManager.
        _myManager = manager;
    }





    //To prepare the game board for the beggining of the first round
    public void ResetGameBoard()
    {


        //Reset Data
       _botBets = new List<int>();
        // The analytics lists are replaced rather than cleared, so each match sends only its own
        // history.
        _userBets = new List<int>();
        _moves = new List<int>();

        // Both sides start with 100 chips; LaunchTableSetup shows the same fixed value of 100.
        _playerChips = 100;
        _botChips = 100;

        //Reset board stat
        for (int i = 0; i < 9; i++)
        {
            // 0 marks an empty spot, 1 a player mark and 2 a bot mark.
            _boardStat[i] = 0;

            // The player's marks are in _zeroes and the bot's in _katas; both must have nine
            // entries in board order.
            _zeroes[i].SetActive(false);
            _katas[i].SetActive(false);
        }
    }

    //Load the game board for player to see, launch the ROUND
    public void LaunchGameBoard()
    {

        // The board, bet banner and round board are shown, while the bet and move sub-boards stay
        // hidden until a timer starts.
        _gameBoard.gameObject.SetActive(true);

        _betWonLost.gameObject.SetActive(true);

        //Deal with further further further perks
        _betBoard.SetActive(false);
        _moveBoard.SetActive(false);

        _roundBoard.SetActive(true);


    }

    //Reset slider for next round
    public void ResetSlider()
    {


        //The slider should make its presence first
        _betSlider.gameObject.SetActive(true);

        // Caps the slider at the chips the player holds this round.
        _sliderScript.SetMaxBet(_playerChips);

    }


    
    //Start the timer off for the first tutorial
    public void StartBidTimerWhenTold()
    {

        // In the tutorial, only the gun and dialog are shown; the bid countdown waits until
        // GoTutorialNext receives 1.
        ResetBullets();


        //Start gun bid timer off
        _gunTimer.gameObject.SetActive(true);


        //Launch Tutorials
        _tutorials.gameObject.SetActive(true);


        _soundManager.PlayPopUpSound();
    }



    //Procedure to move to next level of tutorial here
    public void GoTutorialNext(int last)
    {

        // The dialog's Animate trigger is used both to advance the dialog and, on the last step,
        // to close it.
        _soundManager.PlayClickSound();

        if (last == 1)
        {
            //Animate exit on tutorial dialog window
            _tutorials.SetTrigger("Animate");


            //User a moment to process what he has learnt
            StartCoroutine(DisableTutorials());


            //Start timer off again
            StartBidTimer();


            //After the timer is over, the bet round will be over
            StartCoroutine(_myManager.WaitTillBidRoundOver());

        }
        else
        {

            //Animate dialogue box lively.
            _tutorials.SetTrigger("Animate");


            // Only intermediate steps play the pop-up sound; the last step moves on to the timer.
            _soundManager.PlayPopUpSound();

        }


    }



    /// <summary>
    /// Waits one second so the exit animation can finish before the dialog is deactivated.
    /// </summary>
    IEnumerator DisableTutorials()
    {
        yield return new WaitForSeconds(1);
        _tutorials.gameObject.SetActive(false);

    }



    //Helps in starting timer for the user to discover the bet they will be placing
    public void StartBidTimer()
    {

        

        // The bet board replaces the move board for the bidding phase.
        _betBoard.SetActive(true);
        _moveBoard.SetActive(false);


        //Make sure any bullets fired last round are cleared off
        ResetBullets();

        //Start gun bid timer off
        _gunTimer.gameObject.SetActive(true);


        //Play bid count sound
        _soundManager.GunTimerSound();


        //Start bid timer off
        StartCoroutine(BidTimer());
    }




    /// <summary>
    /// Six two-second ticks followed by the shot sequence: the bid is fixed about 12.5 seconds in,
    /// before the 13-second wait in WaitTillBidRoundOver ends.
    /// </summary>
    IEnumerator BidTimer()
    {

        for (int i = 0; i < 6; i++)
        {

           

            // The first bullet appears after two seconds, not at once.
            yield return new WaitForSeconds(2);

            _gunBullets[i].SetActive(true);

            _gunTimer.SetTrigger("Click");

            // Runs on ticks 1, 3 and 5, that is at about 4, 8 and 12 seconds.
            if(i % 2 == 1)
            {
                _menuUtil.CheckHandleIfMoved();
            }

            _soundManager.TimerSound();
            // The hurry sound starts at the third tick, about six seconds in.
            if (i == 2)
            {
                _soundManager.PlayHurryTimer();
            }
        }

        //The hammer should fall immediately the user is done waiting for time up
        yield return new WaitForSeconds(0.4f);

        // Stopped before the shot so the shot sound plays on its own.
        _soundManager.StopHurryTimer();




        _gunTimer.SetTrigger("Shoot");

        //Barrel shooting sound
        _soundManager.ShootSound();


        // The shell sound follows the shot by 0.13 seconds.
        yield return new WaitForSeconds(0.2f - 0.07f);


        _soundManager.FallingShellSound();




        //Step for fixing the bid
        FixBid();


        //Hold still for a moment
        yield return new WaitForSeconds(1);


        _gunTimer.SetTrigger("Hide");


        //Hold still for a moment
        yield return new WaitForSeconds(1);

        _gunTimer.gameObject.SetActive(false);

    }




    //Helps in fixing player's bid immediately the user is done choosing
    private void FixBid()
    {
        // The slider's value at the moment the timer fires is the bid; later slider changes are
        // ignored.
        _playerBid = _sliderScript.GetBetValue();


        //It wouldn't be a choice if time ran out
        _betSlider.gameObject.SetActive(false);



        //We then make the bot bet using the bet and also its chip amount
        _botMove = _moveBot.GetBotMove(_playerBid, _botChips, _boardStat);


        //Odd problems with the bot bluffing out of border, so writing this not to fall back
        if (_botMove[0] > _botChips)
        {
            // The bot's bid is limited to 0 through _botChips, so a bot bid never drives its chip
            // count below zero.
            _botMove[0] = _botChips;
        }

        //Got a problem with negative values here
        if(_botMove[0] < 0)
        {
            _botMove[0] =0;
        }


        
    }






    //Set the data off for the table setup
    public void LaunchTableSetup()
    {

        // GetIndexFromValue(100) is 20, so index 20 shows the starting stack.
        _playerStash[GetIndexFromValue(100)].SetActive(true);
        _opponentStash[GetIndexFromValue(100)].SetActive(true);



        //Initial setup for bet
        _playerChipsText.text = "100";
        _botChipsText.text = "100";

        


        _tableSetup.gameObject.SetActive(true);


    }


    //After the 13 second timer is over, this function will show who won the round between player and bot by comparing
    public int ShowBetWinner()
    {

        //Analytics catch a player attempt to avoid a bet of money while he had some money, this can be helpful in determining whether the player ran away because he didnt see this bet as useful or useless( at the moment he has chips left)
        if (_playerBid == 0 && _playerChips != 0)
        {
            // Logged only when the player had chips but bid nothing.
            _analyticsManager.LogBetNotPlaced();
        }


        //Add data to consider later
        _botBets.Add(_botMove[0]);
        // Bids are recorded before comparison, so draws are included too.
        _userBets.Add(_playerBid);




        //Launch a seeing of the content that has been bid
        StartCoroutine(BettingRoutine());


        //player receives money from bot
        if (_playerBid > _botMove[0])
        {

            //Bring text of bet winning
            _betWonLost.SetTrigger("Won");

            return 1;
        }
        else if (_playerBid < _botMove[0])
        {
            // A player who loses the bid receives the bot's bid, so the banner shows that amount.
            _betLostText.text = "You  get  " + _botMove[0] + "  chips";
            //Bot receives money from player
            _betWonLost.SetTrigger("Lost");

            return 0;
        }
        else
        {


            //Add data to consider later
            _moves.Add(-1);


            //User Data
           _analyticsManager.LogBetDraw();


            //draw
            _betWonLost.SetTrigger("Draw");


            // On a draw no chips move and no mark is placed; the -1 move keeps _moves aligned with
            // the bid lists.
            return -1;
        }

    }

    //Shows the internals of how a match is carried out and also how bets play out
    IEnumerator BettingRoutine()
    {

        // The reveal runs as a coroutine, while the caller returns the bid result at once.
        _player.SetTrigger("Bet");
        _soundManager.PotCollectionSound();
        _opponent.SetTrigger("Bet");


        //No need to wait till animation has reached the center, but give it a margin of error
        yield return new WaitForSeconds(0.25f);


        //Change chip amounts
        _playerBetText.text =  "" +_playerBid;

        _botBetText.text = "" + _botMove[0];

        // Both stacks show amounts minus the bids during the reveal; the real transfer is applied
        // at the end.
        _playerChipsText.text = "" + (_playerChips - _playerBid);

        _botChipsText.text = "" + (_botChips - _botMove[0]);


        // Each stack turns off the object for the old amount and on the object for the new amount,
        // so only one object per stack is active.
        _playerStash[GetIndexFromValue(_playerChips)].SetActive(false);
        _opponentStash[GetIndexFromValue(_botChips)].SetActive(false);

        _playerStash[GetIndexFromValue(_playerChips - _playerBid)].SetActive(true);
        _opponentStash[GetIndexFromValue(_botChips - _botMove[0])].SetActive(true);


        _playerBetStash[GetIndexFromValue(_playerBid)].SetActive(true);
        _opponentBetStash[GetIndexFromValue(_botMove[0])].SetActive(true);



        //Launch fancy falling display of money
        _tableSetup.SetTrigger("Bet");

        yield return new WaitForSeconds(2);


        //Launch table winning/loss display 
        if (_playerBid > _botMove[0])
        {
            _tableSetup.SetTrigger("Won");

        }
        else if (_playerBid < _botMove[0])
        {
            _tableSetup.SetTrigger("Lost");

        }
        else
        {
            _tableSetup.SetTrigger("Draw");

        }


        _soundManager.PotCollectionSound();
        yield return new WaitForSeconds(0.5f);

        _soundManager.PotCollectionSound();
        yield return new WaitForSeconds(0.5f);


        // The same indexes as when the pot was shown, so exactly those objects are turned off.
        _playerBetStash[GetIndexFromValue(_playerBid)].SetActive(false);
        _opponentBetStash[GetIndexFromValue(_botMove[0])].SetActive(false);

        _playerStash[GetIndexFromValue(_playerChips - _playerBid)].SetActive(false);
        _opponentStash[GetIndexFromValue(_botChips - _botMove[0])].SetActive(false);



        //Better check to see whether the player won in which case money flows one special way.
        if (_playerBid > _botMove[0])
        {

            // The higher bidder pays its bid to the other side; for example, a player bid of 30
            // against 20 moves the player from 100 to 70 and the bot from 100 to 130.
            _playerChips -= _playerBid;
            _botChips += _playerBid;

        }
        else if (_playerBid < _botMove[0])
        {

            _playerChips += _botMove[0];
            _botChips -= _botMove[0];

        }



        // Labels and stacks are set from the updated totals once the pot animation ends.
        _playerChipsText.text =  ""+_playerChips;

        _botChipsText.text = "" + _botChips;



        _playerStash[GetIndexFromValue(_playerChips)].SetActive(true);
        _opponentStash[GetIndexFromValue(_botChips)].SetActive(true);


    }



    //each 5 represents a total of 35...which we use to get the container of all the other moneys
    private int GetIndexFromValue(int num)
    {
        // Zero maps to index 0; any other value rounds up to the next block of five, capped at 35.
        if (num == 0)
        {
            return 0;
        }

        // For example, 1 to 5 give 1, 100 gives 20, and 173 or more gives 35.
        int result = (num + 4) / 5;

        if (result > 35)
        {
            result = 35;
        }

        return result;
    }


    //This bit helps in recording change in wealth, will do everything and will be free to access everything
    public void UpdateChips(int playerWonBet)
    {


    }

   

    //We want all board buttons to be enabled so that the user can place a choice
    public void SetBoardActivity()
    {

        for (int i = 0; i < 9; i++)
        {
            // Only empty spots are clickable.
            if (_boardStat[i] == 0)
            {
                _boardButtons[i].SetActive(true);
            }
            else
            {
                _boardButtons[i].SetActive(false);
            }
        }


        //Animate game board
        _paper.SetTrigger("Animate");
    }


    //Start move timer
    public void StartTurnTimer()
    {


        // The move board replaces the bet board for the move phase.
        _moveBoard.SetActive(true);
        _betBoard.SetActive(false);




        //To ensure timer works properly.
        _turnTimer = 0;
        _clickTimer = 0;




        ResetBullets();

        //Start gun move timer off
        _gunTimer.gameObject.SetActive(true);


        // Starting the timer last means Update never sees old _turnTimer or _clickTimer values.
        _timerOn = true;


       
    }







    //when the user does something it isn't his turn to push the game forward
    public void SetBoardInactive()
    {

        for (int i = 0; i < 9; i++)
        {

            _boardButtons[i].SetActive(false);
        }

    }



    /// <summary>
    /// Places the player's mark on spot 0-8 and records it as 1 in _boardStat.
    /// </summary>
    public void MarkPlayer(int spot)
    {

        _zeroes[spot].SetActive(true);

        //Updating the game board with the user's move
        // _boardStat[0] -> contains whether spot is marked by player, 1 for the player
        _boardStat[spot] = 1;

        _moves.Add(spot);
    }



    //Just showing move timer with real time of depending on whatever randomness involved but the bot is gonna make it, computer's move like player's is an outcome of a Booleanized heap of numbers
    public void FakeBotMove()
    {

        //Replacing the bet area
        _moveBoard.SetActive(true);
        _betBoard.SetActive(false);


        //Putting the bot to sleep for a moment
        StartCoroutine(TakeRandomTime());

    }


    //Will do a random and small sleep then play
    IEnumerator TakeRandomTime()
    {


        //We want something to proceed between two and four secs
        int time = Random.Range(2, 4);

        // Random.Range with integer arguments excludes the upper bound, so the wait is either 2 or
        // 3 seconds.
        yield return new WaitForSeconds(time);

        _soundManager.MoveMark();


        // The bot's move is recorded even when MarkBot leaves the spot unmarked.
        _moves.Add(_botMove[1]);


        MarkBot(_botMove[1]);
    }

    /// <summary>
    /// An occupied spot is left as it is, but the turn still ends so the loop continues.
    /// </summary>
    private void MarkBot(int spot)
    {


  
            if (!_zeroes[spot].activeSelf && !_katas[spot].activeSelf)
            {




                _katas[spot].SetActive(true);


                //Updating the game board with bot's move
                // _boardStat[0] -> contains whether spot is marked by computer, 2 for the computer
                _boardStat[spot] = 2;

            }

            _myManager.EndTurn();
           
    }




   





    //When the player has already moved then its as if he or she didn't run out of time, so we stop the timer from continuing into shooting
    public void InterruptTimer()
    {

        // The timer is switched off first so Update cannot trigger a timeout during the Hide
        // animation.
        _timerOn = false;
        _soundManager.StopHurryTimer();
        StartCoroutine(StopFromShooting());
    }




    /// <summary>
    /// Hides the gun without firing it, for a move made before the timeout.
    /// </summary>
    IEnumerator StopFromShooting()
    {

        _gunTimer.SetTrigger("Hide");


        //Hold still for a moment
        yield return new WaitForSeconds(1);


        _gunTimer.gameObject.SetActive(false);

    }

   






    //We need to search through the board to see who won the game
    public int CheckForWinner()
    {
        // Rows are checked first, then columns, then diagonals; the first full line wins.
        bool found = false;
        int winner = 0;


        //Used to check draw
        int num = 0;


        //Row seek
        for (int i = 0; i < 3; i++)
        {
            int player = 0;
            int bot = 0;
            for (int j = 0; j < 3; j++)
            {
                // Spots are numbered row by row: row i holds 3i, 3i+1 and 3i+2.
                int current = (3 * i) + j;

                if (_boardStat[current] == 1)
                {
                    player++;
                    // Only the row pass counts filled spots, and it covers all nine spots only if
                    // it does not stop early, so num reaches 9 only on a full board.
                    num++;
                }
                else if (_boardStat[current] == 2)
                {
                    bot++;
                    num++;
                }
            }

            if (player == 3)
            {
                found = true;
                winner = 1;
                //Left to Right pattern
                _winPattern = i + 1;
                break;
            }
            else if (bot == 3)
            {
                found = true;
                winner = 2;
                //Left to Right pattern
                _winPattern = i + 1;
                break;
            }

        }


        //Column Seek
        if (!found)
        {

            for (int i = 0; i < 3; i++)
            {
                int player = 0;
                int bot = 0;
                for (int j = 0; j < 3; j++)
                {
                    // Column i holds spots i, i+3 and i+6.
                    int current = i + 3 * j;

                    if (_boardStat[current] == 1)
                    {
                        player++;
                    }
                    else if (_boardStat[current] == 2)
                    {
                        bot++;
                    }
                }

                if (player == 3)
                {
                    found = true;
                    winner = 1;
                    //Right to Left of center Pattern
                    _winPattern = i + 4;
                    break;
                }
                else if (bot == 3)
                {
                    found = true;
                    winner = 2;
                    //Right to Left of center Pattern
                    _winPattern = i + 4;
                    break;
                }

            }

        }


        //Diagonal ones, I know am being very amateurish here, but i trust that am working and of course this is just once, the whole thing could have been written in an algorithmic manner
        if (!found)
        {

            // 3 sets to check whether any have a routine of all the same in the players boardchoice array


            if (_boardStat[0] == 1 && _boardStat[4] == 1 && _boardStat[8] == 1)
            {
                found = true;
                winner = 1;
                //1st Major Diagonal
                _winPattern = 7;
            }
            else if (_boardStat[2] == 1 && _boardStat[4] == 1 && _boardStat[6] == 1)
            {
                found = true;
                winner = 1;
                //2nd major diagonal
                _winPattern = 8;
            }
            else if (_boardStat[0] == 2 && _boardStat[4] == 2 && _boardStat[8] == 2)
            {
                found = true;
                winner = 2;
                //1st Major Diagonal
                _winPattern = 7;
            }
            else if (_boardStat[2] == 2 && _boardStat[4] == 2 && _boardStat[6] == 2)
            {
                found = true;
                winner = 2;
                //2nd major diagonal
                _winPattern = 8;
            }

        }






        //Return what we find to be a fact
        if (found)
        {
            // The round board is hidden whenever the game ends, whether won or drawn.
            _roundBoard.SetActive(false);

            return winner;
        }
        else if (num == 9)
        {
            //Game drawn
            _winPattern = -1;
            _roundBoard.SetActive(false);

            // A full board without a line returns 0, with -1 in _winPattern, so no spots are
            // animated.
            return 0;

        }
        else
        {
            return -1;
        }

    }


    /// <summary>
    /// Takes the code from CheckForWinner: 0 for a draw, 1 for the player and 2 for the bot.
    /// </summary>
    public void ShowWinner(int winner)
    {


        //Send analytics of the whole process
        _analyticsManager.LogMatchPattern(_botBets, _userBets, _moves, _menuUtil.GetPlayerVictories() + _menuUtil.GetPlayerDefeats() + 1, _menuUtil.GetPlayerVictories(), _menuUtil.GetPlayerDefeats());



        //Blast the game winning boxes
        StartCoroutine(ShowBlindPeopleVictory());

        // Runs alongside the spot animation, so both play during the four-second wait in
        // GameManager.
        StartCoroutine(ShowChipsStatus(winner));




        _betWonLost.gameObject.SetActive(false);
    }





    /// <summary>
    /// The winner's stack is shown as 200, the two starting stacks of 100 combined; on a draw the
    /// current stacks stay visible.
    /// </summary>
    IEnumerator ShowChipsStatus(int winner)
    {



        //Show winning or loss on game board
        if (winner == 1)
        {
            _tableSetup.SetTrigger("GameWon");

        }
        else if (winner == 2)
        {
            _tableSetup.SetTrigger("GameLost");

        }
        else
        {
            _tableSetup.SetTrigger("GameDraw");

        }



        _soundManager.PotCollectionSound();
        yield return new WaitForSeconds(0.5f);

        //Take player and opponent money amounts to zero
        if (winner == 0)
        {

            //Don't leave the guys weeping alone, they also have amounts
        }
        else
        {
            _playerStash[GetIndexFromValue(_playerChips)].SetActive(false);
            _opponentStash[GetIndexFromValue(_botChips)].SetActive(false);

        }



        if (winner == 1)
        {
            _playerChipsText.text = "" + 200;

            _playerStash[GetIndexFromValue(200)].SetActive(true);

        }
        else if (winner == 2)
        {
            _botChipsText.text = "" + 200;

            _opponentStash[GetIndexFromValue(200)].SetActive(true);

        }


        //Remembr to free space so that we can get a clear screen here
        yield return new WaitForSeconds(3);


        // Clears the 200 stack and the current stacks on both sides, so no stack object stays
        // active into the next match.
        _playerStash[GetIndexFromValue(200)].SetActive(false);
        _opponentStash[GetIndexFromValue(200)].SetActive(false);


        _playerStash[GetIndexFromValue(_playerChips)].SetActive(false);
        _opponentStash[GetIndexFromValue(_botChips)].SetActive(false);

        _tableSetup.gameObject.SetActive(false);


    }



    //Colour up the three boxes responsible for winning the game
    IEnumerator ShowBlindPeopleVictory()
    {

        if (_winPattern > 0)
        {


            //Horizontal pattern
            if (_winPattern <= 3)
            {
                // For example, _winPattern 2 gives spot 3, animating spots 3, 4 and 5.
                int spot = (_winPattern - 1) * 3;

                _spots[spot].SetTrigger("Animate");
                _spots[spot + 1].SetTrigger("Animate");
                _spots[spot + 2].SetTrigger("Animate");
            }
            else if (_winPattern <= 6)
            {
                // For example, _winPattern 5 gives spot 1, animating spots 1, 4 and 7.
                int spot = _winPattern - 4;
                _spots[spot].SetTrigger("Animate");
                _spots[spot + 3].SetTrigger("Animate");
                _spots[spot + 6].SetTrigger("Animate");

            }
            else if (_winPattern == 7)
            {

                _spots[0].SetTrigger("Animate");
                _spots[4].SetTrigger("Animate");
                _spots[8].SetTrigger("Animate");

            }
            else if (_winPattern == 8)
            {
                _spots[2].SetTrigger("Animate");
                _spots[4].SetTrigger("Animate");
                _spots[6].SetTrigger("Animate");
            }


        }


        //Allow the lovely color positions to be well decorated as usual xD.
        yield return new WaitForSeconds(4);

        // Four seconds here matches the wait before MenuManager shows the result.
        _gameBoard.gameObject.SetActive(false);

    }




    //Functions where bullet timers are reset before going to real game
    private void ResetBullets()
    {

        // Clears every bullet, including the sixth one set by ClearGun.
        for (int i = 0; i < _gunBullets.Length; i++)
        {
            _gunBullets[i].SetActive(false);
        }

    }



}
