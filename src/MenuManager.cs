using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Routes menu button clicks to MenuManagerUtil and starts matches through GameManager.
/// </summary>
public class MenuManager : MonoBehaviour
{


    //Helps in completing tasks related to the game menus
    private MenuManagerUtil _myUtil;


    //Helps in starting the game
    private GameManager _gameManager;

    /// <summary>
    /// Blocks repeated Play clicks for one second after each accepted click.
    /// </summary>
    private bool _clickedPlay;

    void Awake()
    {
        _myUtil = gameObject.GetComponent<MenuManagerUtil>();

        // GameManager must exist at the scene path "Managers/GameManager".
        _gameManager = GameObject.Find("Managers/GameManager").GetComponent<GameManager>();
    }

    // Start is called before the first frame update
    void Start()
    {

        //Introduce the main menu to the user
        _myUtil.ShowMainMenu();
    }


    //Helps in showing user everything is normal
    public void RetryLogin()
    {
        _myUtil.HideLoginIssueAndRetry();
    }






    // Update is called once per frame
    void Update()
    {
        
    }


  



    /// <summary>
    /// A first-time user always goes through the tutorial; others need at least 100 chips, the
    /// amount each side starts a match with, otherwise free chips are offered.
    /// </summary>
    public void PlayGame()
    {

        //Don't wanna redirect the flow of the game while we are rendering a certain state flow of the game.
        if (!_clickedPlay)
        {
            _clickedPlay = true;



            // The click sound plays only for accepted clicks, not for clicks blocked during the
            // one-second lock.
            _myUtil._soundManager.PlayClickSound();


            //Test for tutorials first
            if (_myUtil.GetFirstTimeUser() == 1)
            {

                StartCoroutine(PlayGameTutorial());
            }
            else
            {


                int gold = _myUtil.GetPlayerGold();


                //Analytics of current chips the matcher has
                _myUtil._analyticsManager.LogNoOfChips(gold);



                //These guys have enough money to keep playing games
                if (gold >= 100)
                {


                    //Start a multiplayer game
                    _myUtil.StartMultiplayerGame();



                }
                else
                {
                    //Not enough chips, offer free chips
                    _myUtil.ShowFreeChipsOffer();

                }

            }



            // The lock is released after one second, whichever branch ran.
            StartCoroutine(EnablePlayButton());



        }

    }


    //This is to give a margin of clicking play so the game doesn't behave crazy
    IEnumerator EnablePlayButton()
    {
        yield return new WaitForSeconds(1);
        _clickedPlay = false;
    }



    public void RefuseToWatchAd()
    {

        _myUtil.OfferRefused();
    }

    public void AnythingForFreeChips()
    {

        _myUtil.OfferAccepted();
    }



    /// <summary>
    /// The waits stagger menu clearing, opponent entry and the bet counter before the tutorial
    /// board is set up.
    /// </summary>
    IEnumerator PlayGameTutorial()
    {




        //Analytics
        _myUtil._analyticsManager.LogTutorials();



        //Begin Tutorial
        _myUtil.ClearMainMenu();


        yield return new WaitForSeconds(1);


        StartCoroutine(_myUtil.OpponentWalkIn());


        yield return new WaitForSeconds(4);



        //Set horizontal boxes into the walk out pattern
        StartCoroutine(_myUtil.LaunchBetCounter());




        yield return new WaitForSeconds(3.2f);



        //Start the logic for the game here
        _gameManager.StartTutorialGame();



    }




    //Will help in showing the winning boxes
    public void ShowWinner(int winner)
    {
        // Receives the 0, 1 or 2 code from CheckForWinner.
        StartCoroutine(_myUtil.ShowWinLoseScreen(winner));

    }



    //Helps in playing game with avatar of choice
    public void SelectHat(int num)
    {

        _myUtil.HatSelected(num);
    }



    //Means the user long if first retried to check the issue and has since means gone
    public void RetryInternetConnection()
    {

        // Each retry handler hides its dialog, waits one second for the Hide animation, then
        // deactivates it and repeats the failed step.
        _myUtil._networkIssue.SetTrigger("Hide");


        //Wait for  moment
        StartCoroutine(DisableNetworkDialogue());


    }



    IEnumerator DisableNetworkDialogue()
    {

        //Wait for  moment
        yield return new WaitForSeconds(1);

        _myUtil._networkIssue.gameObject.SetActive(false);
        StartCoroutine(_myUtil.MultiplayerFeeProcedure());
    }





    //Similar to network issue, handled differently due to major implicatio
    public void RetryStatsUpdate()
    {

        _myUtil._updateIssue.SetTrigger("Hide");


        //Wait for  moment
        StartCoroutine(DisableUpdateIssue());


    }



    IEnumerator DisableUpdateIssue()
    {

        //Wait for  moment
        yield return new WaitForSeconds(1);

        _myUtil._updateIssue.gameObject.SetActive(false);
        _myUtil.UpdateStatsChangeAfterMatch();
    }








    //Similar to network issue, RETRY UPDATE OF Add Rewards
    public void RetryAdRewardsUpdate()
    {

        _myUtil._adRewardIssue.SetTrigger("Hide");


        //Wait for  moment
        StartCoroutine(DisableAdRewardsIssue());


    }



    IEnumerator DisableAdRewardsIssue()
    {

        //Wait for  moment
        yield return new WaitForSeconds(1);

        _myUtil._adRewardIssue.gameObject.SetActive(false);
        _myUtil.UpdateFreeChipsOffer();
    }






    //An issue with purchasing hat for life, try again on this
    public void RetryChooseHatForLife()
    {

        _myUtil._chooseHatIssue.SetTrigger("Hide");

        //Wait for  moment
        StartCoroutine(DisableChooseHatIssue());


    }



    IEnumerator DisableChooseHatIssue()
    {

        //Wait for  moment
        yield return new WaitForSeconds(1);

        _myUtil._chooseHatIssue.gameObject.SetActive(false);
        _myUtil.ChooseTheHatForLife();
    }




    //HELPS IN BUTTON CLICK TRACKING

    public void TrackRedundantBetClick()
    {

        _myUtil._analyticsManager.LogBetButtonClicked();

    }

    public void TrackRedundantMoveClicked()
    {

        _myUtil._analyticsManager.LogMoveButtonClicked();

    }



    public void ShowLeaderBoards()
    {

        _myUtil.ShowLeaderBoard();
    }
}
