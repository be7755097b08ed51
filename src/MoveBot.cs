using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the bot's bid and cell. Cells are indexed 0 to 8 row by row: 0 is empty, 1 is the player's
/// mark and 2 is the bot's mark.
/// </summary>
public class MoveBot : MonoBehaviour
{
    /// <summary>
    /// Slot 0 holds the bid and slot 1 the cell index. GetBotMove returns this same array on every
    /// call, so a caller that keeps it sees it change on the next call.
    /// </summary>
    private int[] _myMove=new int [2];
    private int _mychips;
    private int _playerBid;
    private int[] _boardStat;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public int[] GetBotMove(int playerBid, int myChips, int[] boardStat)
    {
        _mychips = myChips;
        _playerBid = playerBid;
        _boardStat = boardStat;
        
        // Counts occupied cells. 0 means the bot opens, 1 means the player has placed once, and
        // anything higher goes to the line logic.
        int roundNumber = 0;
        for (int i = 0; i < _boardStat.Length; i++)
        {
            if (_boardStat[i] != 0)
                roundNumber++;
        }

        switch (roundNumber)
        {
            // Unity's integer Random.Range excludes its upper bound. Range(1, 6) gives 1..5 and is
            // even 2 times in 5, so the bot takes a corner 40% of the time. Bids land in 20..29,
            // 25..32 or 30..35, and any bid of 31 or more switches the cell to the center.
            case 0: //bot starts the game
                #region first move
                //setup the move, set corner or center or face
                if (Random.Range(1, 6) % 2 == 0)
                    _myMove[1] = GetRandomFreeCorner(); //bot wants corner
                else
                    _myMove[1] = 4; //Bot wants the middle                 

                //Setup the bet
                if (_playerBid <= 20)
                    _myMove[0] = Random.Range(20, 30);
                else if (_playerBid <= 30)
                    _myMove[0] = Random.Range(25, 33);
                else if (_playerBid > 30)
                    _myMove[0] = Random.Range(30, 36);

                //for preventation of double win/fail 30+30 bid attack (extended to 36 anyway)
                if (_myMove[0] > 30)
                    _myMove[1] = 4;

                break;
            #endregion
            case 1: //bot only playes second
                #region second move
                // When it outbids, the bid tops out at chips minus 47 in the first half or chips
                // minus 50 in the second. Otherwise it bids 1 to 8 (or 1 to 5) under the player.
                if (_mychips < 100)
                {
                    #region BotChips Less Than 100
                    // Range(1, 5) yields 1..4, so this branch runs half the time.
                    if (Random.Range(1, 5) % 2 == 0) //%50 Raise the bandit
                    {
                        // (int)(8.5 / 0.18) truncates 47.2 to 47. With 90 chips maxBid is 43, so a
                        // player bid of 30 gives a bid from 31 to 43.
                        int maxBid = _mychips - (int)(8.5 / 0.18);
                        if (_playerBid < maxBid)
                            _myMove[0] = Random.Range(playerBid + 1, maxBid+1);
                        else
                            _myMove[0] =Random.Range(_playerBid-8,_playerBid);
                    }
                    else
                    {
                        int maxBid = _mychips - 50;
                        if (_playerBid < maxBid)
                            _myMove[0] = Random.Range(_playerBid + 1, maxBid+1);
                        else
                            _myMove[0] =Random.Range(_playerBid-5,_playerBid);
                    }

                        _myMove[1] = GetRandomFreeSpot();

                    #endregion
                }
                else //Bot Chips >=100, Alter your move more due to chips
                {
                    #region BotChips Greater Than 100

                    // minBid is 151 minus the bot's chips and maxBid is 154 minus them. With 120
                    // chips they are 31 and 34.
                    int minBid = (200 - _mychips) - 50 + 1;
                    int maxBid = 200 - _mychips - (int)(8.5 / 0.18) + 1;

                    //Fail-Safe Mechanism
                    if (minBid < 0 || maxBid < 0)
                    {
                        // Above 151 chips minBid goes negative, so a fixed 1..10 window replaces
                        // both bounds.
                        minBid = 1;
                        maxBid = 10;
                    }

                    // A player bid outside [minBid, maxBid) gets minBid. Inside it, the bot bids
                    // maxBid half the time, otherwise minBid to maxBid-2.
                    if (_playerBid < minBid || _playerBid >= maxBid)
                        _myMove[0] = minBid;
                    else if (Random.Range(1, 5) % 2 == 0)
                        _myMove[0] = maxBid;
                    else
                        _myMove[0] = Random.Range(minBid, maxBid-1);


                    //give korner

                    if (_boardStat[4] == 0)
                        _myMove[1] = 4;
                    else
                        _myMove[1] = GetRandomFreeCorner();
                    
                    #endregion
                }
                break;
            #endregion
            // Order matters: win, then set up a line (above 150 chips), then block, then set up
            // again, then random. The helpers write _myMove[1] while scanning even when they
            // return false, so a later step must overwrite it.
            default:
                #region Third Move
                
                #region Bot Win Mechanism
                
                //PRIORITY 1
                //Can It Win?
                if (CheckForWin()==true)
                {
                    return _myMove;
                }
                
                //PRIORITY 2
                //Win With Setting Up Bet?
                if(_mychips>150)
                {
                    // Whatever bid this sets is replaced on the next line by 200 - chips + 1. With
                    // 170 chips that is 31.
                    bool canWinSetupExists=GetFirstStepOfWin();
                    _myMove[0] = 200 - _mychips + 1;
                    if (canWinSetupExists == true)
                    {
                        return _myMove;
                    }
                }
                
                #endregion

                #region Bot Deny Mechanism

                //Time to block?
                if (CheckForLoss() == true)
                {
                    return _myMove;
                }

                #endregion
                
                #region Random Afterwards

                //When nothing else happens;

                bool canWinSetupExists2= GetFirstStepOfWin();

                // Caps a setup bid at one over 200 minus the bot's chips. With 160 chips the cap
                // is 41.
                if (_myMove[0] > 200 - _mychips)
                    _myMove[0] = 200 - _mychips + 1;
                
                if (canWinSetupExists2 == true)
                {
                    return _myMove;
                }
                
                //FallBack Space
                _myMove[0] = Random.Range(_playerBid - 5, _playerBid + 5);
                // Reached only when no win, setup or block applies. The bid set just before ranges
                // from playerBid-5 to playerBid+4.
                _myMove[1] = GetRandomFreeSpot();
                #endregion
                
                #endregion
                break;
        }

        return _myMove; //Bot's Move

    }

    /// <summary>
    /// Looks for a row, column or diagonal with two bot marks and one empty cell. The bid is all of
    /// the bot's chips, or half the time 200 - chips + 1.
    /// </summary>
    private bool CheckForWin()
    {
        //check for rows
        for (int row = 0; row < 3; row++)
        {
            int own = 0;
            int free = 0;
            int spot;
            for (int i = 0; i < 3; i++)
            {
                spot = row * 3 + i;
                //Check What's on spot
                if (_boardStat[spot] == 2)
                {
                    own++; // My SIGN
                }
                else if (_boardStat[spot] == 0)
                {
                    // Keeps the last empty cell seen. When free ends at 1 it is the winning cell;
                    // otherwise later code overwrites it.
                    _myMove[1]=spot; //FreeSPOT
                    free++; //no SIGN
                }
            }

            // Two bot marks and one empty cell leave no player mark in the line, so one move
            // completes it.
            if (own == 2 && free == 1)
            {
                _myMove[0] = _mychips; //return Instant Win.
                if (Random.Range(1, 5) % 2 == 0)
                    _myMove[0] = 200 - _mychips + 1;
                return true;
            }
        }

        //check for columns
        for (int column = 0; column < 3; column++)
        {
            int own = 0;
            int free = 0;
            int spot;
            for (int i = 0; i < 3; i++)
            {
                spot = column + 3 * i;
                //Check What's on spot
                if (_boardStat[spot] == 2)
                {
                    own++; // My SIGN
                }
                else if (_boardStat[spot] == 0)
                {
                    free++; //FreeSPOT
                    _myMove[1]=spot;
                }
            }

            if (own == 2 && free == 1)
            {
                _myMove[0] = _mychips; //return Instant Win.
                if (Random.Range(1, 5) % 2 == 0)
                    _myMove[0] = 200 - _mychips + 1;
                return true;
            }
        }

        // Deal Crosses
        if (_boardStat[0] == 2 && _boardStat[4] == 2 && _boardStat[8] == 0)
        {
            // Each diagonal is tested once for each position of its empty cell: 0-4-8 first, then
            // 2-4-6.
            _myMove[0] = _mychips; // WIN
            _myMove[1] = 8;
            if (Random.Range(1, 5) % 2 == 0)
                _myMove[0] = 200 - _mychips + 1;
            return true;
        }

        if (_boardStat[0] == 2 && _boardStat[4] == 0 && _boardStat[8] == 2)
        {
            _myMove[0] = _mychips;// WIN
            _myMove[1] = 4;
            if (Random.Range(1, 5) % 2 == 0)
                _myMove[0] = 200 - _mychips + 1;
            return true;
        }

        if (_boardStat[0] == 0 && _boardStat[4] == 2 && _boardStat[8] == 2)
        {
            _myMove[0] = _mychips;// WIN
            _myMove[1] = 0;
            if (Random.Range(1, 5) % 2 == 0)
                _myMove[0] = 200 - _mychips + 1;
            return true;
        }

        if (_boardStat[2] == 2 && _boardStat[4] == 2 && _boardStat[6] == 0)
        {
            _myMove[0] = _mychips;// WIN
            _myMove[1] = 6;
            if (Random.Range(1, 5) % 2 == 0)
                _myMove[0] = 200 - _mychips + 1;
            return true;
        }

        if (_boardStat[2] == 2 && _boardStat[4] == 0 && _boardStat[6] == 2)
        {
            _myMove[0] = _mychips;// WIN
            _myMove[1] = 4;
            if (Random.Range(1, 5) % 2 == 0)
                _myMove[0] = 200 - _mychips + 1;
            return true;
        }

        if (_boardStat[2] == 0 && _boardStat[4] == 2 && _boardStat[6] == 2)
        {
            _myMove[0] = _mychips;// WIN
            _myMove[1] = 2;
            if (Random.Range(1, 5) % 2 == 0)
                _myMove[0] = 200 - _mychips + 1;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Mirror of CheckForWin for the player's mark 1. A block always bids 200 - chips + 1.
    /// </summary>
    private bool CheckForLoss()
    {

        //check for rows
        for (int row = 0; row < 3; row++)
        {
            int own = 0;
            int free = 0;
            int spot;
            for (int i = 0; i < 3; i++)
            {
                spot = row * 3 + i;
                //Check What's on spot
                if (_boardStat[spot] == 1)
                {
                    own++; // Player's SIGN
                }
                else if (_boardStat[spot] == 0)
                {
                    _myMove[1]=spot; //FreeSPOT
                    free++; //no SIGN
                }
            }

            if (own == 2 && free == 1)
            {
                _myMove[0] = 200 - _mychips + 1; //block the player
                return true;
            }
        }

        //check for columns
        for (int column = 0; column < 3; column++)
        {
            int own = 0;
            int free = 0;
            int spot;
            for (int i = 0; i < 3; i++)
            {
                spot = column + 3 * i;
                //Check What's on spot
                if (_boardStat[spot] == 1)
                {
                    own++; // Player's SIGN
                }
                else if (_boardStat[spot] == 0)
                {
                    free++; //FreeSPOT
                    _myMove[1]=spot;
                }
            }

            if (own == 2 && free == 1)
            {
                _myMove[0] = 200 - _mychips + 1; //block the player
                return true;
            }
        }

        // Deal Crosses
        if (_boardStat[0] == 1 && _boardStat[4] == 1 && _boardStat[8] == 0)
        {
            _myMove[0] = 200 - _mychips + 1; // BLOCK
            _myMove[1] = 8;
            return true;
        }

        if (_boardStat[0] == 1 && _boardStat[4] == 0 && _boardStat[8] == 1)
        {
            _myMove[0] = 200 - _mychips + 1;// BLOCK
            _myMove[1] = 4;
            return true;
        }

        if (_boardStat[0] == 0 && _boardStat[4] == 1 && _boardStat[8] == 1)
        {
            _myMove[0] = 200 - _mychips + 1;// BLOCK
            _myMove[1] = 0;
            return true;
        }

        if (_boardStat[2] == 1 && _boardStat[4] == 1 && _boardStat[6] == 0)
        {
            _myMove[0] = 200 - _mychips + 1;// BLOCK
            _myMove[1] = 6;
            return true;
        }

        if (_boardStat[2] == 1 && _boardStat[4] == 0 && _boardStat[6] == 1)
        {
            _myMove[0] = 200 - _mychips + 1;// BLOCK
            _myMove[1] = 4;
            return true;
        }

        if (_boardStat[2] == 0 && _boardStat[4] == 1 && _boardStat[6] == 1)
        {
            _myMove[0] = 200 - _mychips + 1;// BLOCK
            _myMove[1] = 2;
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// Range(0, 5) times 2 gives 0, 2, 4, 6 or 8, and rejecting 2 drops the center 4. Needs at
    /// least one empty corner, since the loop only exits on one.
    /// </summary>
    private int GetRandomFreeCorner()
    {
        int ans;
        
        do
        {
             ans = Random.Range(0, 5);
        } while (ans==2 || _boardStat[ans*2]!=0);//Center is Forbidden, and No Occupied Corners Please.
        return ans * 2; //Corner index is permission of 2

    }

    /// <summary>
    /// Takes the center 2 times in 5 if it is empty, else any empty cell. Needs at least one empty
    /// cell for the loop to end.
    /// </summary>
    private int GetRandomFreeSpot()
    {
        if(Random.Range(1, 6)%2==0) //GIVE THE CENTER
        {
            if(_boardStat[4] == 0)
                return 4;
        }
  

        int ans;
        
        do
        {
            ans = Random.Range(0, 9);
        } while (_boardStat[ans]!=0);
        return ans ;
    }
    
    /// <summary>
    /// Odd indices 1, 3, 5 and 7 are the edge middles. Needs one of them empty for the loop to end.
    /// </summary>
    private int GetRandomFreeFace()
    {
        int ans;
        
        do
        {
            ans = Random.Range(0, 9);
        } while (_boardStat[ans] != 0 || ans%2!=1);
        return ans;
    }
    
    /// <summary>
    /// Counts the player's marks directly above, left of, right of and below num, so the result is
    /// 0 to 4. num % 3 &gt; 0 excludes the left column and (num+1) % 3 &gt; 0 the right one, which
    /// stops wrapping across rows. For 4 it checks 1, 3, 5 and 7.
    /// </summary>
    private int ScoreMoveSpot(int num)
    {
        int score = 0;
        //Preemptive Mechanism
        
        if (num - 3 >= 0 && _boardStat[num - 3] == 1)
            score++;

        if (num % 3 > 0 && _boardStat[num - 1] == 1)
            score++;
        
        if ((num+1) % 3 > 0 && _boardStat[num + 1] == 1)
            score++;
        
        if (num + 3 <= 8 && _boardStat[num + 3] == 1)
            score++;
        
        return score;
    }

    /// <summary>
    /// Finds a line with one bot mark and two empty cells and picks the empty cell next to the most
    /// player marks. Rows and columns break ties toward the later cell (&gt;=). On true, the bet
    /// comes from SetWinSetupBet; on false, _myMove[1] may still hold a cell from a scanned line.
    /// </summary>
    private bool GetFirstStepOfWin()
    {
        int currScore = 0;
        //First check columns and rows for setting up
        for (int row = 0; row < 3; row++)
        {
            currScore = 0;
            int own = 0;
            int free = 0;
            int spot;
            for (int i = 0; i < 3; i++)
            {
                spot = row * 3 + i;
                //Check What's on spot
                if (_boardStat[spot] == 2)
                {
                    own++; // My SIGN
                }
                else if (_boardStat[spot] == 0)
                {
                    //prevent the player win
                    int spotscore = ScoreMoveSpot(spot);
                
                    if(spotscore>=currScore)
                    {
                        currScore = spotscore; //Update the Score With a BIGGER KEENER
                        _myMove[1] = spot; //Update the spot best chosen
                    }
                    
                    free++; //no SIGN
                }
            }

            if (own == 1 && free == 2)
            {
                //SET UP THE BET
                SetWinSetupBet();

                return true;
            }
        }

        //check for columns
        for (int column = 0; column < 3; column++)
        {
            currScore = 0;
            int own = 0;
            int free = 0;
            int spot;
            for (int i = 0; i < 3; i++)
            {
                spot = column + 3 * i;
                //Check What's on spot
                if (_boardStat[spot] == 2)
                {
                    own++; // My SIGN
                }
                else if (_boardStat[spot] == 0)
                {
                    //prevent the player win
                    int spotscore = ScoreMoveSpot(spot);
                    free++; //no SIGN
                    if(spotscore>=currScore)
                    {
                        _myMove[1] = spot;
                        currScore = spotscore; //Update the Score With a BIGGER KEENER
                    }
                    
                   
                }
            }

            if (own == 1 && free == 2)
            {
                //SET UP THE BET
                SetWinSetupBet();

                return true;
            }
        }

        // Deal Crosses
        if (_boardStat[0] == 2 && _boardStat[4] == 0 && _boardStat[8] == 0)
        {
            //SET UP THE BET
            SetWinSetupBet();
                
            // Only 4 and 8 are empty here. The cell with more adjacent player marks is chosen, and
            // a tie keeps 8.
            _myMove[1] = 8; //move optimistically

            currScore = ScoreMoveSpot(8);

            if(ScoreMoveSpot(4)>currScore)
                _myMove[1] = 4;

            return true;
        }

        if (_boardStat[0] == 0 && _boardStat[4] == 2 && _boardStat[8] == 0)
        {
            //SET UP THE BET
            SetWinSetupBet();
            
            _myMove[1] = 0; //move optimistically

            currScore = ScoreMoveSpot(0);

            if(ScoreMoveSpot(8)>currScore)
                _myMove[1] = 8;
            
            return true;
        }

        if (_boardStat[0] == 0 && _boardStat[4] == 0 && _boardStat[8] == 2)
        {
            //SET UP THE BET
            SetWinSetupBet();
            
            _myMove[1] = 0; //move optimistically

            currScore = ScoreMoveSpot(0);

            if(ScoreMoveSpot(4)>currScore)
                _myMove[1] = 4;
            
            return true;
        }

        if (_boardStat[2] == 2 && _boardStat[4] == 0 && _boardStat[6] == 0)
        {
            //SET UP THE BET
            SetWinSetupBet();
            
            _myMove[1] = 6; //move optimistically

            currScore = ScoreMoveSpot(6);

            if(ScoreMoveSpot(4)>currScore)
                _myMove[1] = 4;
            
            return true;
        }

        if (_boardStat[2] == 0 && _boardStat[4] == 2 && _boardStat[6] == 0)
        {
            //SET UP THE BET
            SetWinSetupBet();
            
            _myMove[1] = 6; //move optimistically

            currScore = ScoreMoveSpot(6);

            if(ScoreMoveSpot(2)>currScore)
                _myMove[1] = 2;
            
            return true;
        }

        if (_boardStat[2] == 0 && _boardStat[4] == 0 && _boardStat[6] == 2)
        {
            //SET UP THE BET
            SetWinSetupBet();
            
            _myMove[1] = 2; //move optimistically

            currScore = ScoreMoveSpot(2);

            if(ScoreMoveSpot(4)>currScore)
                _myMove[1] = 4;
            
            return true;
        }     

        return false;
    }

    /// <summary>
    /// A player bid under 20 gives 20..25. When 200 - chips - playerBid is 49 or less, the bot bids
    /// 1 to 10 below the player. At exactly 100 chips neither chip branch applies, so the last else
    /// gives playerBid-5..playerBid+5.
    /// </summary>
    private void SetWinSetupBet()
    {
        if (_playerBid < 20) //give time for the chips to fall up
            _myMove[0]=Random.Range(20, 26);
        else if (200 - _mychips - _playerBid <= 49) //give an absurd bid to player if the game conclusion is very close
            _myMove[0] = Random.Range(_playerBid - 10, _playerBid);
        else if (_mychips > 100) //Hinder the player from cornering you
        {
            // With 150 chips and a player bid of 60, this bids 61 to 75.
            if (_playerBid < _mychips - 75) //If it can bid 100, let it do so with a 25% chance
                _myMove[0] = Random.Range(_playerBid + 1, _mychips - 75+1);
            else if (_playerBid < _mychips-50) //If it can bid 50, let it do this with %50 chance
                _myMove[0] = Random.Range(_playerBid + 1, _mychips - 50+1);
            else
                _myMove[0] = Random.Range(_playerBid - 5, _playerBid + 6);
        }else if (_mychips < 100)
        {
            // The +1 makes chips-50 reachable. With 90 chips and a player bid of 20, the bid is 20
            // to 40.
            if (_playerBid<=_mychips-50) //If player bid isn't too much ask for 50 bucks, even if you may lose it
                _myMove[0] = Random.Range(_playerBid, _mychips - 50+1);
            else //If not ask for the remaining amount to win so that the player can't win with a 100 bid
                _myMove[0] = _mychips - 50;
        }
        else //If it makes the game harder for player like double fails or prevents corner win do so, else go into randomness mode as it's quite over
            _myMove[0] = Random.Range(_playerBid - 5, _playerBid + 6);
    }
}
