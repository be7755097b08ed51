/*
 * Runs the menu screens of a match game and keeps the player's gold, victories, defeats, hat and
 * last-play date, either in PlayerPrefs when offline or in a Google Play Games saved game.
 * ShowMainMenu starts a login chain: after authentication the saved game is opened and read, a new
 * user gets a first save, a daily chip check is committed, and the player then picks a hat or
 * walks in. Every online commit goes through SaveGame with a mode number that picks its completion
 * callback, and each callback either moves the UI to its next step or shows an issue panel. The
 * getters and setters hide the offline/online split, and _firstTimeUser, set while loading, steers
 * tutorial or normal play until the first result screen clears it. Coroutines pace the animations
 * with fixed waits, so PlayGameRoutine's waits must stay in step with the coroutines it starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class MenuManagerUtil : MonoBehaviour
{
    /// <summary>
    /// Name of the cloud save slot; every open, delete and commit-retry uses this one name, so all
    /// online stats live in a single saved game.
    /// </summary>
    private static string _savedGameString = "ZeroKaata";
    /// <summary>
    /// PlayerPrefs keys, used only in offline mode; the online path keeps the same values in the
    /// _my fields and in the cloud save string.
    /// </summary>
    private static string _playerGold = "PlayerGold";
    private static string _playerVictories = "PlayerVictories";
    private static string _playerDefeats = "PlayerDefeats";
    private static string _lastPlayed = "LastLogin";
    private static string _hatSelected = "HatSelected";
    /// <summary>
    /// Placement id passed to Advertisement.IsReady and Advertisement.Show for the rewarded
    /// free-chips video.
    /// </summary>
    private static string _rewardedVideo = "rewardedVideo";

    /// <summary>
    /// PlayerPrefs key under which the version below is written, and only when a brand-new online
    /// save is created.
    /// </summary>
    private static string _gameVersion = "gameVersion";
    private static float _GAMEVERSION = 1.01f;

    /// <summary>
    /// When set, progress messages are written to _debugText, so _debugText must be assigned
    /// whenever this flag is on.
    /// </summary>
    public bool _debugMode;
    public Text _debugText;
    public Animator _chooseHat;
    public Animator[] _hatOptions;
    public Animator _loginIssue;
    public Animator _networkIssue;
    public Animator _updateIssue;
    public Animator _adRewardIssue;
    public Animator _chooseHatIssue;
    public Animator _adOffer;
    public Animator _base;
    public Animator _chairs;
    public Animator _boardPaper;
    public Animator _findingOpponent;
    public Animator _dots;
    public Animator _playButton;
    public GameObject _playTut;
    public GameObject _playVS;
    public Animator _player1;
    public Animator _player2;

    public GameObject[] _playerHats;
    public GameObject[] _botHats;

    public Animator _statsWindow;
    public Animator _leaderboard;
    public Animator _handle;
    public SliderScript _mySlider;

    public Animator _counter;
    public Animator _chipCountAdditions;
    public Animator _chipCountSubtractions;
    public Animator _incrementLoss;
    public Animator _incrementWin;

    public Animator _resultBoard;
    public GameObject _winBanner;
    public GameObject _loseBanner;

    public Text _playerGoldText;
    public Text _playerVictoriesText;
    public Text _playerDefeatsText;

    public SoundManager _soundManager;
    public AnalyticsManager _analyticsManager;

    /// <summary>
    /// Wipes stored progress at load: offline it clears all PlayerPrefs, online it deletes the
    /// cloud save and then reopens it empty, so the user starts as new.
    /// </summary>
    public bool _reset;
    /// <summary>
    /// Chosen before Start runs; it decides whether Google Play Games is activated and whether the
    /// getters and setters use PlayerPrefs or the in-memory fields.
    /// </summary>
    public bool _offlineMode;


    //This is Helper structure to remember the variables to
    //commit changes into game saved data after a valid connection
    private struct saveData
    {
        //mode = 0: first time saved game data for new user
        //mode = 1: daily free money reward commit
        //mode = 2: multiplayer game fee then finding a match
        //mode = 3: players gold count after game ends
        //mode = 4: Free gold reward after watching ad
        //mode = 5: Choose a hat. This will be final and for life
        public int mode;
        /// <summary>
        /// Bytes already built by GetDataToBeSaved, kept so the same payload is committed after the
        /// reopen instead of being built again, which would bump the play counter a second time.
        /// </summary>
        public byte[] data;
        /// <summary>
        /// Played time to stamp on the metadata, derived from the save counter by
        /// GetMyPlayTimeSpan.
        /// </summary>
        public System.TimeSpan playTime;
    }
    /// <summary>
    /// Filled by SaveGame only when the metadata handle is not open; OnSavedGameOpenedToCommit
    /// reads it back to retry the commit, and uses its mode to pick which issue panel to show if
    /// the reopen fails.
    /// </summary>
    private saveData _saveDataBuffer;



    private GameManager _gameManager;

    /// <summary>
    /// Online copies of the player's stats, set by PopulatePlayerStats or the new-user defaults.
    /// The setters also write them in offline mode, but the offline getters read PlayerPrefs
    /// instead.
    /// </summary>
    private int _myGold;
    private int _myVictories;
    private int _myDefeats;
    private string _myLastLogin;
    private int _myHat;
    /// <summary>
    /// Count of saves made, raised by one inside every GetDataToBeSaved call and used as the played
    /// time in seconds.
    /// </summary>
    private int _myPlayTime;

    /// <summary>
    /// Latest metadata handed back by any open or commit callback; each callback overwrites it so
    /// the next SaveGame works on the newest handle.
    /// </summary>
    private ISavedGameMetadata _mySavedGameData;
    /// <summary>
    /// 1 for a user with no prior data or no hat yet, 0 otherwise. While it is 1 the result screen
    /// logs tutorial events and leaves gold, victories and defeats unchanged, and ShowWinLoseScreen
    /// resets it to 0.
    /// </summary>
    private int _firstTimeUser;
    /// <summary>
    /// Index into _botHats picked in OpponentWalkIn; ShowWinLoseScreen uses the same index to hide
    /// that hat again.
    /// </summary>
    private int _botHat;

    /// <summary>
    /// Holds whether the finished match was won, so the chip-add and win animations or the loss
    /// animation can be chosen after the stats are written.
    /// </summary>
    private bool _bChotaAnimation;
    /// <summary>
    /// Shared by PlayGameRoutine and CallBackTimeBound: whichever clears it first wins, and the
    /// timer shows the network panel only if the flag is still set after its five seconds.
    /// </summary>
    private bool _callToGoogle;

    private void Awake()
    {
        // GameObject.Find looks the managers up by hierarchy path, so renaming or moving them in
        // the scene would make the GetComponent calls throw. The analytics reference set in the
        // inspector is replaced here.
        _gameManager = GameObject.Find("Managers/GameManager").GetComponent<GameManager>();
        _analyticsManager = GameObject.Find("Managers/AnalyticsManager").GetComponent<AnalyticsManager>();
    }

    void Start()
    {
        // Awake has already run, so the managers are found before the platform is set up; in
        // offline mode Google Play Games is never activated.
        if (_offlineMode == false)
        {
            GooglePlayGamesSetup();
        }
        else
        {
            if(_debugMode)
            {
                _debugText.text = "Running in offline mode";
            }
        }
    }

    private void Update()
    {
        
    }

    private void GooglePlayGamesSetup()
    {
        if(_debugMode)
        {
            _debugText.text = "Logging into google play";
        }
        // Saved games must be enabled in the configuration, or the SavedGame client calls used for
        // loading and storing stats would not work.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames()
                .Build();

        PlayGamesPlatform.InitializeInstance(config);

        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
    }

    public void CheckHandleIfMoved()
    {
        // A slider still at 0 counts as never moved, so the handle animation plays as a hint; any
        // other value does nothing.
        if(_mySlider._slider.value == 0)
        {
            StartCoroutine(HandleCheck());
        }
    }

    public IEnumerator HandleCheck()
    {
        _handle.SetTrigger("Animate");
        yield return new WaitForSeconds(1.2f);
    }

    /// <summary>
    /// Total run time is 0.4 + 0.2 + 4 × (0.4 + 0.2) = 3.0 seconds; PlayGameRoutine waits 3.2
    /// seconds after starting it, so the game begins just after the counter is hidden.
    /// </summary>
    public IEnumerator LaunchBetCounter()
    {
        _counter.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.40f);

        _counter.SetTrigger("ReadyDeparts");
        yield return new WaitForSeconds(0.2f);

        _counter.SetTrigger("3Arrived");
        yield return new WaitForSeconds(0.4f);
        _counter.SetTrigger("3Departs");
        yield return new WaitForSeconds(0.2f);

        _counter.SetTrigger("2Arrived");
        yield return new WaitForSeconds(0.4f);
        _counter.SetTrigger("2Departs");
        yield return new WaitForSeconds(0.2f);

        _counter.SetTrigger("1Arrived");
        yield return new WaitForSeconds(0.4f);
        _counter.SetTrigger("1Departs");
        yield return new WaitForSeconds(0.2f);

        _counter.SetTrigger("BetArrived");
        yield return new WaitForSeconds(0.4f);
        _counter.SetTrigger("BetDeparts");
        yield return new WaitForSeconds(0.2f);

        _counter.gameObject.SetActive(false);
    }

    public void ShowMainMenu()
    {
        // Public entry point for the whole menu flow; the coroutine ends by starting the login
        // chain.
        StartCoroutine(LaunchMainMenuBackground());
    }

    IEnumerator LaunchMainMenuBackground()
    {
        _analyticsManager.LogWelcomeScreen();

        if (_debugMode)
        {
            _debugText.text = "Launching Main Menu";
        }
        _soundManager.BackgroundScorePlay();
        _base.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        _chairs.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        // Login begins 0.4 seconds in, after the base and chairs are shown; every later screen is
        // reached from the callbacks that follow it.
        TryToLogin();
    }

    public IEnumerator PlayerWalkIn()
    {
        if (_debugMode)
        {
            _debugText.text = "Sending player In";
        }

        _analyticsManager.LogMainMenu();

        // A new user gets the tutorial play button, a returning user gets the versus one;
        // ShowWinLoseScreen and OnChipsWonWritten switch to the versus button after the first
        // match.
        if (_firstTimeUser == 1)
        {
            _playTut.SetActive(true);
            _playVS.SetActive(false);
        }
        else
        {
            _playTut.SetActive(false);
            _playVS.SetActive(true);
        }
        // Hats are stored as the chosen index plus one, so 0 means none. A user with no hat yet
        // counts as new and gets the hat menu first, so a hat has been picked here.
        _playerHats[GetPlayerHat()-1].SetActive(true);
        _soundManager.PlayerEntersSound();
        yield return new WaitForSeconds(2.0f);
        _player1.gameObject.SetActive(true);
        // Stats are read through the getters, so offline they come from PlayerPrefs and online
        // from the values loaded from the cloud save.
        _playerGoldText.text = "" + GetPlayerGold();
        _playerVictoriesText.text = "" + GetPlayerVictories();
        _playerDefeatsText.text = "" + GetPlayerDefeats();
        _statsWindow.gameObject.SetActive(true);
        _leaderboard.gameObject.SetActive(true);
        _soundManager.StatWindowSound();
        _boardPaper.gameObject.SetActive(true);
        _playButton.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        _player1.SetTrigger("Sit");
        yield return new WaitForSeconds(0.5f);
        _soundManager.ChairsMoving();
        _chairs.SetTrigger("Player");
    }

    public void ClearMainMenu()
    {
        // The three hides run side by side; the stats window takes 2 seconds to disappear and the
        // other two take 1 second each.
        StartCoroutine(DisablePlayButton());
        StartCoroutine(DisableStatsBar());
        StartCoroutine(DisableLeaderBoard());
    }

    private IEnumerator DisablePlayButton()
    {
        _playButton.SetTrigger("Hide");
        yield return new WaitForSeconds(1.0f);
        _playButton.gameObject.SetActive(false);
    }

    private IEnumerator DisableStatsBar()
    {
        _statsWindow.SetTrigger("Hide");
        _soundManager.StatWindowSound();
        yield return new WaitForSeconds(2.0f);
        _statsWindow.gameObject.SetActive(false);
    }

    private IEnumerator DisableLeaderBoard()
    {
        _leaderboard.SetTrigger("Hide");
        yield return new WaitForSeconds(1.0f);
        _leaderboard.gameObject.SetActive(false);
    }

    public void FindMatch()
    {
        if (_debugMode)
        {
            _debugText.text = "Supposedely I will find match now";
        }
        _analyticsManager.LogFindingOpponent();
        // Only shows the searching text and dots; no real search happens, and PlayGameRoutine
        // calls FoundAMatch after a random wait.
        _findingOpponent.gameObject.SetActive(true);
        _dots.gameObject.SetActive(true);
    }

    public void FoundAMatch()
    {
        _dots.gameObject.SetActive(false);
        StartCoroutine(DisableFindingMatchText());
    }

    IEnumerator DisableFindingMatchText()
    {
        yield return new WaitForSeconds(1f);
        _findingOpponent.SetTrigger("Hide");
        yield return new WaitForSeconds(1f);
        _findingOpponent.gameObject.SetActive(false);
    }
    
    public IEnumerator OpponentWalkIn()
    {
        _soundManager.OpponentEntersSound();
        _player2.gameObject.SetActive(true);
        // Random.Range with int arguments excludes the upper bound, so this yields 0 to 15, and
        // dividing by 4 gives 0 to 3 with four values each; for example 13 / 4 = 3. _botHats
        // therefore needs at least four entries.
        _botHat = Random.Range(0, 16);
        _botHat = _botHat / 4;
        _botHats[_botHat].SetActive(true);
        yield return new WaitForSeconds(2.0f);
        _player2.SetTrigger("Chair");
        yield return new WaitForSeconds(0.5f);
        _soundManager.ChairsMoving();
        _chairs.SetTrigger("Opponent");
    }

    public IEnumerator ChipCountAdd()
    {
        yield return new WaitForSeconds(1.0f);
        _chipCountAdditions.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.52f);
        _chipCountAdditions.gameObject.SetActive(false);
    }

    public IEnumerator ChipCountSub()
    {
        yield return new WaitForSeconds(0.1f);
        _chipCountSubtractions.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.52f);
        _chipCountSubtractions.gameObject.SetActive(false);
    }

    public IEnumerator IncrementWin()
    {
        yield return new WaitForSeconds(1f);
        _incrementWin.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.52f);
        _incrementWin.gameObject.SetActive(false);
    }

    public IEnumerator IncrementLoss()
    {
        yield return new WaitForSeconds(1f);
        _incrementLoss.gameObject.SetActive(true);
        yield return new WaitForSeconds(0.52f);
        _incrementLoss.gameObject.SetActive(false);
    }

    public void FunctChipCountAdd()
    {
        StartCoroutine(ChipCountAdd());
    }

    public void FunctChipCountSub()
    {
        StartCoroutine(ChipCountSub());
    }

    public void FunctIncrementWin()
    {
        StartCoroutine(IncrementWin());
    }

    public void FunctIncrementLoss()
    {
        StartCoroutine(IncrementLoss());
    }

    public IEnumerator ShowWinLoseScreen(int winner)
    {
        yield return new WaitForSeconds(1f);
        _soundManager.ChairsMoving();
        _chairs.SetTrigger("Opponent");
        yield return new WaitForSeconds(1f);
        _player2.SetTrigger("Chair");
        yield return new WaitForSeconds(1f);
        _soundManager.OpponentLeavesSound();
        _player2.SetTrigger("Leave");
        yield return new WaitForSeconds(0.5f);
        // The opponent's trigger is set twice, half a second apart, before the opponent and its
        // hat are hidden 2 seconds later.
        _player2.SetTrigger("Leave");
        yield return new WaitForSeconds(2f);
        _botHats[_botHat].SetActive(false);
        _player2.gameObject.SetActive(false);
        _resultBoard.gameObject.SetActive(true);

        // Only winner == 1 counts as a win; any other value shows the losing banner.
        if (winner == 1)
        {
            _winBanner.SetActive(true);
            _soundManager.WinningSound();
            Debug.Log("SoundFile #13");
            _loseBanner.SetActive(false);
        }
        else
        {
            _loseBanner.SetActive(true);
            _soundManager.LosingSound();

            Debug.Log("SoundFile #12");
            _winBanner.SetActive(false);
        }

        // The tutorial flag is read before it is cleared further down, so the first match after a
        // new login is logged as the tutorial.
        if(_firstTimeUser == 1)
        {
            _analyticsManager.LogTutorialsCompleted();
            if (winner == 1)
            {
                _analyticsManager.LogTutorialWon();
            }
            else
            {
                _analyticsManager.LogTutorialLost();
            }
        }
        else
        {
            _analyticsManager.LogResultScreen();
            if (winner == 1)
            {
                _analyticsManager.LogMatchWon();
            }
            else
            {
                _analyticsManager.LogMatchLost();
            }
        }

        yield return new WaitForSeconds(5f);
        _winBanner.SetActive(false);
        _loseBanner.SetActive(false);
        
        // Offline the play button comes back here at once; online it returns only in
        // OnChipsWonWritten, after the result has been saved.
        if(_offlineMode == true)
        {
            _playTut.SetActive(false);
            _playVS.SetActive(true);
            _playButton.gameObject.SetActive(true);
        }
        
        _bChotaAnimation = false;
        if (winner == 1)
        {
            _bChotaAnimation = true;
            // A normal win adds 200 to the gold already reduced by the 100 fee in
            // StartMultiplayerGame, a net gain of 100; in the tutorial the fee stays taken and
            // nothing is added.
            int chipCount = GetPlayerGold();
            if (_firstTimeUser == 0)
            {
                chipCount += 200;
            }
            SetPlayerGold(chipCount);
            _playerGoldText.text = "" + chipCount;

            // Victories and defeats are written back even in the tutorial, unchanged, so the
            // displayed text and stored value stay in sync.
            int victories = GetPlayerVictories();
            if(_firstTimeUser == 0)
            {
                victories++;
            }
            SetPlayerVictories(victories);
            _playerVictoriesText.text = "" + victories;
        }
        else
        {
            _bChotaAnimation = false;

            int defeats = GetPlayerDefeats();
            if(_firstTimeUser == 0)
            {
                defeats++;
            }
            SetPlayerDefeats(defeats);
            _playerDefeatsText.text = "" + defeats;
        }

        _statsWindow.gameObject.SetActive(true);
        _leaderboard.gameObject.SetActive(true);

        // The count animations run only for normal matches, matching the cases where the numbers
        // actually changed.
        if (_firstTimeUser == 0)
        {
            if (_bChotaAnimation == true)
            {
                FunctChipCountAdd();
                FunctIncrementWin();
            }
            else
            {
                FunctIncrementLoss();
            }
        }

        // From here on this user plays normal matches for the rest of the session.
        _firstTimeUser = 0;

        // The save goes first and the leaderboard report follows without waiting for it;
        // updateLeaderBoard reports the gold already set above.
        if(_offlineMode == false)
        {
            UpdateStatsChangeAfterMatch();
            updateLeaderBoard();
        }

    }

    /// <summary>
    /// Mode 3 routes completion to OnChipsWonWritten, which re-shows the play button or the update
    /// issue panel.
    /// </summary>
    public void UpdateStatsChangeAfterMatch()
    {
        byte[] dataBytes = GetDataToBeSaved();
        System.TimeSpan timeSpend = GetMyPlayTimeSpan();
        SaveGame(_mySavedGameData, dataBytes, timeSpend, 3);
    }

    public void InitializePlayerStats()
    {
        if (_offlineMode)
        {
            // Deleting every PlayerPrefs key makes the HasKey check below fail, so the user starts
            // again with 500 gold and no hat.
            if (_reset == true)
            {
                PlayerPrefs.DeleteAll();
            }

            // A missing gold key marks a brand-new offline user, who starts with 500 gold, no
            // victories or defeats, and today's date as last play, so FreeChipsReward grants
            // nothing on the first day.
            if (!PlayerPrefs.HasKey(_playerGold))
            {
                _firstTimeUser = 1;
                PlayerPrefs.SetInt(_playerGold, 500);
                PlayerPrefs.SetInt(_playerVictories, 0);
                PlayerPrefs.SetInt(_playerDefeats, 0);
                string lastLogin = System.DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture);
                PlayerPrefs.SetString(_lastPlayed, lastLogin);
            }
            else
            {
                _firstTimeUser = 0;
                // A user who left on the hat menu has no hat yet, and is still new.
                if (GetPlayerHat() == 0)
                {
                    _firstTimeUser = 1;
                }
            }
        }
        else
        {
            if (_reset == true)
            {
                // The delete callback reopens the slot, which then reads back empty and goes down
                // the new-user branch.
                DeleteSavedGame(_savedGameString);
            }
            else
            {
                OpenSavedGame(_savedGameString);
            }
        }     
    }

    private void DeleteSavedGame(string filename)
    {
        // Open the file to get the metadata before deleting it.
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedOpenToDelete);
    }


    private void OnSavedOpenToDelete(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // If opening fails, the login issue panel appears, and retrying runs TryToLogin again,
        // which deletes again while _reset is still set.
        _mySavedGameData = game;
        ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
        if (status == SavedGameRequestStatus.Success)
        {
            // The new-user branch is reached only if the reopened slot reads back with no data;
            // the delete's own result is not waited for before the reopen.
            savedGameClient.Delete(game);
            OpenSavedGame(_savedGameString);
        }
        else
        {
            _loginIssue.gameObject.SetActive(true);
        }
    }

    private void OpenSavedGame(string filename)
    {
        if (_debugMode)
        {
            _debugText.text = "Opening saved game data";
        }
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpened);
    }

    private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        // The handle is stored even on failure, so later saves use whatever the platform returned.
        _mySavedGameData = game;

        if (status == SavedGameRequestStatus.Success)
        {
            if (_debugMode)
            {
                _debugText.text = "Found saved game data now loading it";
            }
            LoadGameData(_mySavedGameData);
        }
        else
        {
            _loginIssue.gameObject.SetActive(true);
        }
    }


    private void LoadGameData(ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        PlayGamesPlatform.Instance.SavedGame.ReadBinaryData(game,
            OnSavedGameDataRead);
    }

    /// <summary>
    /// Empty data is treated as a first launch; otherwise the bytes are turned back into the stats
    /// string written by GetDataToBeSaved.
    /// </summary>
    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if(_debugMode)
        {
            _debugText.text = "Reading saved game data";
        }
        
        if (status == SavedGameRequestStatus.Success)
        {
            // The save string is stored by Base64-decoding it in GetDataToBeSaved, so
            // Base64-encoding the bytes here gives the same text back; a zero-byte blob becomes an
            // empty string.
            string incomingData = System.Convert.ToBase64String(data);
            
            if (incomingData.Length == 0)
            {
                PlayerPrefs.SetFloat(_gameVersion, _GAMEVERSION);
                _firstTimeUser = 1;
                string lastLogin = System.DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture);
                // New online users get the same starting values as new offline ones: 500 gold, no
                // record, no hat (0), and today as last play, so no daily bonus on the first day.
                _myGold = 500;
                _myVictories = 0;
                _myDefeats = 0;
                _myLastLogin = lastLogin;
                _myHat = 0;
                _myPlayTime = 0;
                byte[] dataBytes = GetDataToBeSaved();
                System.TimeSpan timeSpend = GetMyPlayTimeSpan();
                // Mode 0 leads to OnSavedGameWritten, which then runs FreeChipsReward and so the
                // mode 1 commit that opens the hat menu.
                SaveGame(_mySavedGameData, dataBytes, timeSpend, 0);
            }
            else
            {
                if(_debugMode)
                {
                    _debugText.text = "No saved data found. Welcome new user";
                }
                _firstTimeUser = 0;
                // The string must have at least six plus-separated numeric parts, or parsing
                // throws and the chain stops before any screen appears.
                PopulatePlayerStats(incomingData);
                // A user who left on the hat menu has no hat yet, and is still new.
                if (_myHat == 0)
                {
                    _firstTimeUser = 1;
                }
                // This path writes no new save of its own; FreeChipsReward commits with mode 1,
                // which continues to the walk-in, or to the hat menu for a user with no hat.
                FreeChipsReward();
            }
        }
        else
        {
            _loginIssue.gameObject.SetActive(true);
        }
    }

    private byte[] GetDataToBeSaved()
    {
        // Each call counts as one more second of play, so the saves keep increasing played time,
        // which the UseLongestPlaytime conflict strategy then prefers; building data without
        // saving it still raises the count.
        _myPlayTime++;
        // Every part is digits except the last-play date, which holds digits and slashes; digits,
        // slashes and '+' all belong to the Base64 alphabet, so the string can be decoded as
        // Base64.
        string dataToBeSaved = "" + _myGold + "+" + _myVictories + "+" + _myDefeats + "+" + _myLastLogin + "+" + _myHat + "+" + _myPlayTime;
        // Base64 decoding needs a length that is a multiple of 4, so '+' is appended. Example:
        // 500, 0, 0, a 10-character date, hat 0 and count 1 give 22 characters; 22 % 4 = 2, so two
        // '+' make 24, which decodes to 18 bytes.
        int remainder = dataToBeSaved.Length % sizeof(System.Int32);
        if (remainder > 0)
        {
            for (int i = 0; i < sizeof(System.Int32) - remainder; i++)
            {
                dataToBeSaved += "+";
            }
        }
        // With whole 4-character groups and no '=' padding, each character maps to 6 bits exactly,
        // so ToBase64String in OnSavedGameDataRead rebuilds this exact string, trailing '+'
        // included.
        return System.Convert.FromBase64String(dataToBeSaved);
    }

    private System.TimeSpan GetMyPlayTimeSpan()
    {
        // The counter is read as seconds. Example: 3725 gives seconds 5 and minutes 62, so hours 1
        // and minutes 2, which makes 1:02:05.
        int seconds = _myPlayTime % 60;
        int minutes = _myPlayTime / 60;
        int hours = minutes / 60;
        minutes = minutes % 60;
        return new System.TimeSpan(hours, minutes, seconds);
    }

    private void PopulatePlayerStats(string data)
    {
        // StringSplitOptions.None keeps the empty parts produced by the trailing '+' padding; they
        // sit after index 5 and are ignored.
        string[] incomingData = data.Split(new[] { "+" }, System.StringSplitOptions.None);
        _myGold = int.Parse(incomingData[0]);
        _myVictories = int.Parse(incomingData[1]);
        _myDefeats = int.Parse(incomingData[2]);
        // The date stays a string, so FreeChipsReward compares it as text.
        _myLastLogin = incomingData[3];
        _myHat = int.Parse(incomingData[4]);
        _myPlayTime = int.Parse(incomingData[5]);
    }

    private void SaveGame(ISavedGameMetadata game, byte[] savedData, System.TimeSpan totalPlayTime, int mode)
    {
        //mode = 0: first time saved game data for new user
		//mode = 1: daily free money reward commit
        //mode = 2: multiplayer game fee then finding a match
        //mode = 3: players gold count after game ends
        if (game.IsOpen == true)
        {
            // Only an open handle can be committed; the mode picks the callback that continues the
            // flow, and modes outside 0 to 5 commit nothing.
            _mySavedGameData = game;

            ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;

            SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
            builder = builder
                .WithUpdatedPlayedTime(totalPlayTime)
                .WithUpdatedDescription("Saved game at " + System.DateTime.Now);
            SavedGameMetadataUpdate updatedMetadata = builder.Build();
            switch (mode)
            {
                case 0: savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnSavedGameWritten); break;
                case 1: savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnFreeChipsRewardWritten); break;
                case 2: savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnFindMatchFeeCut); break;
                case 3: savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnChipsWonWritten); break;
                case 4: savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnFreeChipsOfferWritten); break;
                case 5: savedGameClient.CommitUpdate(game, updatedMetadata, savedData, OnChooseHatForLifeWritten); break;
                default: break;
            }
            
        }
        else
        {
            // A closed handle is reopened by name and the commit is retried from
            // OnSavedGameOpenedToCommit with these buffered values.
            _saveDataBuffer.mode = mode;
            _saveDataBuffer.playTime = totalPlayTime;
            _saveDataBuffer.data = savedData;
            OpenSavedGameToCommit(_savedGameString);
        }
    }

    private void OpenSavedGameToCommit(string filename)
    {
        PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(filename,
            DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime,
            OnSavedGameOpenedToCommit);
    }

    private void OnSavedGameOpenedToCommit(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;

        if (status == SavedGameRequestStatus.Success)
        {
            // The retry goes through SaveGame again, so the reopened handle takes the open branch
            // and commits with the same callback as the first attempt.
            SaveGame(_mySavedGameData, _saveDataBuffer.data, _saveDataBuffer.playTime, _saveDataBuffer.mode);
        }
        else
        {
            // Each mode gets the panel for its step: login for the first save and daily reward,
            // network for the match fee, update for results, and dedicated panels for the ad
            // reward and hat choice.
            switch (_saveDataBuffer.mode)
            {
                case 0: _loginIssue.gameObject.SetActive(true); break;
                case 1: _loginIssue.gameObject.SetActive(true); break;
                case 2: _networkIssue.gameObject.SetActive(true); break;
                case 3: _updateIssue.gameObject.SetActive(true); break;
                case 4: _adRewardIssue.gameObject.SetActive(true); break;
                case 5: _chooseHatIssue.gameObject.SetActive(true); break; 
                default: break;
            }
        }
    }




    /// <summary>
    /// Completion of the first save for a new user; the daily-reward check follows, and its mode 1
    /// commit leads to the hat menu.
    /// </summary>
    private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        if (status == SavedGameRequestStatus.Success)
        {
            if (_debugMode)
            {
                _debugText.text = "Saved player game data to cloud";
            }

            FreeChipsReward();
        }
        else
        {
            _loginIssue.gameObject.SetActive(true);
        }
    }

    private void OnFreeChipsRewardWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        if (_debugMode)
        {
            _debugText.text = "Call back from free chips write";
        }
        
        if (status == SavedGameRequestStatus.Success)
        {
            if (_debugMode)
            {
                _debugText.text = "Saved daily free chips to server";
            }

            // GetFirstTimeUser is still 1 for a new user or one with no hat, so they see the hat
            // menu; everyone else walks straight in.
            if (GetFirstTimeUser() == 1)
            {
                if (_debugMode)
                {
                    _debugText.text = "Welcome new user";
                }

                StartCoroutine(ShowHatsMenu());
            }
            else
            {
                if (_debugMode)
                {
                    _debugText.text = "Welcome back!";
                }

                StartCoroutine(PlayerWalkIn());
            }
        }
        else
        {
            if (_debugMode)
            {
                _debugText.text = "Error writing free chips : " + status.ToString();
            }
            _loginIssue.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The fee was already taken from gold in StartMultiplayerGame; only after this commit succeeds
    /// does the fake search and match begin.
    /// </summary>
    private void OnFindMatchFeeCut(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        if (status == SavedGameRequestStatus.Success)
        {
            StartCoroutine(PlayGameRoutine());
        }
        else
        {
            _networkIssue.gameObject.SetActive(true);
        }
    }

    private void OnChipsWonWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        if (status == SavedGameRequestStatus.Success)
        {
            // Logged again here because the player is back on the main menu after the result
            // screen.
            _analyticsManager.LogMainMenu();
            _playTut.SetActive(false);
            _playVS.SetActive(true);
            _playButton.gameObject.SetActive(true);
        }
        else
        {
            _updateIssue.gameObject.SetActive(true);
        }
    }

    private void OnFreeChipsOfferWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        if (status == SavedGameRequestStatus.Success)
        {
            // HandleShowResult hid the versus button before saving, and it returns only once the
            // ad reward is stored.
            _playVS.SetActive(true);
        }
        else
        {
            _adRewardIssue.gameObject.SetActive(true);
        }
    }

    private void OnChooseHatForLifeWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        _mySavedGameData = game;
        if (status == SavedGameRequestStatus.Success)
        {
            // The hat has been stored for good, and the walk-in then shows that hat from
            // GetPlayerHat.
            StartCoroutine(PlayerWalkIn());
        }
        else
        {
            _chooseHatIssue.gameObject.SetActive(true);
        }
    }

    public void FreeChipsReward()
    {
        if (_debugMode)
        {
            _debugText.text = "Checking for daily free chips";
        }

        // The old date is read before the new one is stored; swapping the two lines would always
        // compare today with today and never grant the bonus.
        string presentTime = System.DateTime.Now.ToString("d", System.Globalization.CultureInfo.InvariantCulture);
        string lastSaveTime = GetLastPlayedTime();
        SetLastPlayedTime(presentTime);

        // The dates are compared as short date strings in the invariant culture (MM/dd/yyyy), whose
        // characters the Base64 save string can hold, whatever the device's culture. Any difference,
        // including an empty last date, grants 200 chips once per calendar day.
        if(string.Compare(presentTime, lastSaveTime) != 0)
        {
            int myChips = GetPlayerGold();
            myChips += 200;
            SetPlayerGold(myChips);
        }

        // Online the commit happens even when no chips were added, because its callback is what
        // moves the UI to the hat menu or the walk-in.
        if (_offlineMode == false)
        {
            byte[] dataBytes = GetDataToBeSaved();
            System.TimeSpan timeSpend = GetMyPlayTimeSpan();
            SaveGame(_mySavedGameData, dataBytes, timeSpend, 1);
        }
    }

    public void ShowFreeChipsOffer()
    {
        _adOffer.gameObject.SetActive(true);
    }

    public void OfferRefused()
    {
        // The trigger plays the closing animation, and the panel is switched off 1 second later.
        _adOffer.SetTrigger("ok");
        StartCoroutine(DisableTheOffer());
    }

    IEnumerator DisableTheOffer()
    {
        yield return new WaitForSeconds(1.0f);
        _adOffer.gameObject.SetActive(false);
    }

    public void OfferAccepted()
    {
        _adOffer.SetTrigger("ad");
        // If no video is ready, only the trigger fires and no reward callback is set up.
        if (Advertisement.IsReady(_rewardedVideo))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show(_rewardedVideo, options);
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        // Skipped or failed videos grant nothing; a finished one adds 200 chips and hides the
        // offer at once.
        if (result == ShowResult.Finished)
        {
            int myChips = GetPlayerGold();
            myChips += 200;
            SetPlayerGold(myChips);
            _playerGoldText.text = "" + myChips;
            _adOffer.gameObject.SetActive(false);
            if (_offlineMode == false)
            {
                // Online the versus button stays hidden until OnFreeChipsOfferWritten confirms the
                // save; offline the setter has already written PlayerPrefs.
                _playVS.SetActive(false);
                UpdateFreeChipsOffer();
            }
        }
    }

    public void UpdateFreeChipsOffer()
    {
        byte[] dataBytes = GetDataToBeSaved();
        System.TimeSpan timeSpend = GetMyPlayTimeSpan();
        // Mode 4 completes in OnFreeChipsOfferWritten, or shows the ad reward issue panel if the
        // reopen fails.
        SaveGame(_mySavedGameData, dataBytes, timeSpend, 4);
    }

    public void TryToLogin()
    {
        if (_debugMode)
        {
            _debugText.text = "Trying to log in";
        }

        // Offline everything runs in one pass: stats are loaded or created, the daily check runs,
        // and the flag chooses between walk-in and hat menu.
        if (_offlineMode == true)
        {
            if(_debugMode)
            {
                _debugText.text = "Skipping log in in offline mode";
            }
            
            InitializePlayerStats();
            FreeChipsReward();

            if (_firstTimeUser == 0)
            {
                StartCoroutine(PlayerWalkIn());
            }
            else
            {
                StartCoroutine(ShowHatsMenu());
            }
        }
        else
        {
            // Online the chain continues only in this callback; success loads the stats and
            // failure shows the login panel, whose retry calls this method again.
            Social.localUser.Authenticate((bool success) => {
                if (success)
                {
                    if (_debugMode)
                    {
                        _debugText.text = "Logged in :D";
                    }
                    InitializePlayerStats();
                }
                else
                {
                    _loginIssue.gameObject.SetActive(true);
                }
            });
        }
    }
    
    IEnumerator ShowHatsMenu()
    {
        _analyticsManager.LogChooseHatScreen();
        _chooseHat.gameObject.SetActive(true);
        _soundManager.PlayChooseHatBoardSound();
        
        yield return new WaitForSeconds(0.25f);

        // Exactly four hat options are shown a quarter second apart, so _hatOptions needs at least
        // four entries.
        for (int i = 0; i < 4; i++)
        {
            _hatOptions[i].gameObject.SetActive(true);
            _soundManager.PlayWhooshSound();
            yield return new WaitForSeconds(0.25f);
        }
    }


    public void HatSelected(int num)
    {
        _soundManager.PlayClickSound();
        // Storing num + 1 keeps 0 free to mean no hat chosen.
        SetPlayerHat(num+1);
        StartCoroutine(DisableChooseHatScreen(num));
    }

    IEnumerator DisableChooseHatScreen(int num)
    {
        _hatOptions[num].SetTrigger("Selected");
        _soundManager.PlayClickSound();
        // Only the three hats not picked get the hide trigger and a 0.25 second wait each, 0.75
        // seconds in total, before the board closes for 1 second.
        for (int i = 0; i < 4; i++)
        {
            if (i != num)
            {
                _hatOptions[i].SetTrigger("Hide");
                _soundManager.PlayWhooshSound();
                yield return new WaitForSeconds(0.25f);
            }
        }

        _chooseHat.SetTrigger("Hide");
        _soundManager.PlayChooseHatBoardSound();
        yield return new WaitForSeconds(1.0f);

        for (int i = 0; i < 4; i++)
        {
            _hatOptions[i].gameObject.SetActive(false);
        }
        _chooseHat.gameObject.SetActive(false);
        // Offline the hat is already in PlayerPrefs, so the walk-in starts at once; online it
        // waits for the mode 5 commit.
        if (_offlineMode == true)
        {
            StartCoroutine(PlayerWalkIn());
        }
        else
        {
            ChooseTheHatForLife();
        }
    }

    public void ChooseTheHatForLife()
    {
        byte[] dataBytes = GetDataToBeSaved();
        System.TimeSpan timeSpend = GetMyPlayTimeSpan();
        SaveGame(_mySavedGameData, dataBytes, timeSpend, 5);
    }

    public void HideLoginIssueAndRetry()
    {
        _loginIssue.SetTrigger("Hide");
        StartCoroutine(DisableLoginIssue());
    }

    IEnumerator DisableLoginIssue()
    {
        yield return new WaitForSeconds(0.5f);
        _loginIssue.gameObject.SetActive(false);
        // The whole login chain starts over, from authentication onward.
        TryToLogin();
    }

    public void StartMultiplayerGame()
    {
        if (_debugMode)
        {
            _debugText.text = "Starting multiplayer game";
        }

        // The match number is one more than the matches already recorded, before this match's
        // result is added.
        _analyticsManager.LogMatchNumber(GetPlayerDefeats() + GetPlayerVictories() + 1);
        _analyticsManager.LogMatchesWon(GetPlayerVictories());
        _analyticsManager.LogMatchesLost(GetPlayerDefeats());

        // The fee is taken before any save or search; the gold is not checked first, so it can go
        // below zero.
        int myChips = GetPlayerGold();
        myChips -= 100;
        SetPlayerGold(myChips);
        _playerGoldText.text = "" + myChips;

        FunctChipCountSub();
        
        ClearMainMenu();
        // Offline the match starts straight away; online the fee must be committed first, and
        // OnFindMatchFeeCut then starts PlayGameRoutine.
        if (_offlineMode == true)
        {
            StartCoroutine(PlayGameRoutine());
        }
        else
        {
            StartCoroutine(MultiplayerFeeProcedure());
        }
    }

    public IEnumerator MultiplayerFeeProcedure()
    {
        if (_debugMode)
        {
            _debugText.text = "Multiplayer game fee procedure";
        }
        
        // The 1 second wait lets the clearing animations start before the save request is sent.
        yield return new WaitForSeconds(1f);
        byte[] dataBytes = GetDataToBeSaved();
        System.TimeSpan timeSpend = GetMyPlayTimeSpan();
        SaveGame(_mySavedGameData, dataBytes, timeSpend, 2);
    }

    public IEnumerator PlayGameRoutine()
    {
        //trying to determine if a valid net connection is available
        if (_debugMode)
        {
            _debugText.text = "Checking internet for game";
        }

        // The timer coroutine runs only after its 5 second wait, so the flag is still set when
        // checked below; it is cleared here, and the timer then finds it cleared and shows
        // nothing.
        _callToGoogle = true;
        StartCoroutine(CallBackTimeBound());
        
        if (_debugMode)
        {
            _debugText.text = "Google call returned";
        }

        if(_callToGoogle)
        {
            _callToGoogle = false;
            if (_debugMode)
            {
                _debugText.text = "Net was found now finding match";
            }

            FindMatch();
            // The int overload excludes 24, so the fake search lasts 3 to 23 seconds.
            int findTime = Random.Range(3, 24);
            yield return new WaitForSeconds(findTime);
            FoundAMatch();
            yield return new WaitForSeconds(2.0f);
            StartCoroutine(OpponentWalkIn());
            yield return new WaitForSeconds(4.0f);
            StartCoroutine(LaunchBetCounter());
            // This is the counter's 3.0 second run plus 0.2, so the board game starts after the
            // countdown ends.
            yield return new WaitForSeconds(3.2f);

            _analyticsManager.LogGameScreen();
            _gameManager.StartGame();
        }
    }

    IEnumerator CallBackTimeBound()
    {
        // Shows the network panel only if nothing cleared the flag within 5 seconds.
        yield return new WaitForSeconds(5.0f);
        if(_callToGoogle)
        {
            _callToGoogle = false;
            _networkIssue.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Offline the value comes from PlayerPrefs, which returns 0 for a missing key; online it is
    /// the field loaded from the cloud save.
    /// </summary>
    public int GetPlayerGold()
    {
        if (_offlineMode == true)
        {
            return PlayerPrefs.GetInt(_playerGold);
        }
        else
        {
            return _myGold;
        }
    }

    public int GetPlayerVictories()
    {
        if (_offlineMode == true)
        {
            return PlayerPrefs.GetInt(_playerVictories);
        }
        else
        {
            return _myVictories;
        }
    }

    public int GetPlayerDefeats()
    {
        if (_offlineMode == true)
        {
            return PlayerPrefs.GetInt(_playerDefeats);
        }
        else
        {
            return _myDefeats;
        }
    }

    public int GetPlayerHat()
    {
        if (_offlineMode == true)
        {
            return PlayerPrefs.GetInt(_hatSelected);
        }
        else
        {
            return _myHat;
        }
    }

    /// <summary>
    /// Read by OnFreeChipsRewardWritten to choose between the hat menu and the walk-in.
    /// </summary>
    public int GetFirstTimeUser()
    {
        if(_debugMode)
        { 
            _debugText.text = "Returned new user";
        }
        return _firstTimeUser;
    }

    public string GetLastPlayedTime()
    {
        if (_offlineMode == true)
        {
            if (PlayerPrefs.HasKey(_lastPlayed))
            {
                return PlayerPrefs.GetString(_lastPlayed);
            }
            // An empty string never matches today's date, so the daily bonus is granted.
            return "";
        }
        else
        {
            return _myLastLogin;
        }
    }
    /// <summary>
    /// Holds the save counter, not a measured duration.
    /// </summary>
    public int GetPlayerPlayTime()
    {
        return _myPlayTime;
    }

    /// <summary>
    /// The field is set in both modes, but only offline is the value also stored; online it
    /// persists only when a later SaveGame builds data from these fields.
    /// </summary>
    public void SetPlayerGold(int gold)
    {
        if (_offlineMode == true)
        {
            PlayerPrefs.SetInt(_playerGold, gold);
        }
        _myGold = gold;
    }

    public void SetPlayerVictories(int victories)
    {
        if (_offlineMode == true)
        {
            PlayerPrefs.SetInt(_playerVictories, victories);
        }
        _myVictories = victories;
    }

    public void SetPlayerDefeats(int defeats)
    {
        if (_offlineMode == true)
        {
            PlayerPrefs.SetInt(_playerDefeats, defeats);
        }
        _myDefeats = defeats;
    }

    public void SetPlayerHat(int num)
    {
        if (_offlineMode == true)
        {
            PlayerPrefs.SetInt(_hatSelected, num);
        }
        _myHat = num;
    }


    public void SetLastPlayedTime(string loginTime)
    {
        if (_offlineMode == true)
        {
            PlayerPrefs.SetString(_lastPlayed, loginTime);
        }
        _myLastLogin = loginTime;
    }

    public void SetPlayerPlayTime(int playTime)
    {
        _myPlayTime = playTime;
    }

    public void ShowLeaderBoard()
    {
        // The current gold is reported first, so the board shown includes it; an unauthenticated
        // user gets the network panel instead.
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            updateLeaderBoard();
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
        else
        {
            Debug.Log("Unauthorized user");
            _networkIssue.gameObject.SetActive(true);
        }
    }

    void updateLeaderBoard()
    {
        if (PlayGamesPlatform.Instance.localUser.authenticated)
        {
            // The player's gold is the score reported, so the board ranks players by chip count,
            // not by victories.
            PlayGamesPlatform.Instance.ReportScore(GetPlayerGold(),
                "YOUR_LEADERBOARD_ID",
                (bool success) =>
                {
                    Debug.Log("Update leaderboard successfully");
                });
        }
    }
}
