/*
 * Holds one AudioSource per game event and gives each event a method that plays it. The methods
 * follow a few patterns. Some play unconditionally, and AudioSource.Play restarts a clip that is
 * already sounding. Some play only while the source is idle, so repeat calls are dropped. Some
 * toggle, stopping a playing clip instead of replaying it. The pot collection sound always
 * restarts from the beginning. The pop-up sound is delayed through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    /// <summary>
    /// Public fields are serialized, so each source can be assigned in the inspector.
    /// </summary>
    public  AudioSource _click;
    public AudioSource _whoosh;
    public AudioSource _chooseHatBoard;
    public AudioSource _playerEnters;
    public AudioSource _opponentEnters;
    public AudioSource _popUp;
    public AudioSource _timer;
    public AudioSource _chipThrow;
    public AudioSource _turnDecided;
    public AudioSource _moveMark;
    public AudioSource _sliderDown;
    public AudioSource _sliderUp;
    public AudioSource _sliderDrag;
    public AudioSource _minuteManipulate;
    public AudioSource _chairsMoving;
    public AudioSource _leavingOutSound;
    public AudioSource _losing;
    public AudioSource _winning;
    public AudioSource _backgroundScore;
    public AudioSource _shoot;
    public AudioSource _fallingCapsule;
    public AudioSource _potCollection;
    public AudioSource _draw;
    public AudioSource _statWindow;
    public AudioSource _gunTimer;
    public AudioSource _chainSwing;
    public AudioSource _hurryTimer;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayerEntersSound()
    {
        _playerEnters.Play();
    }
    
    public void PlayClickSound()
    {
        // An idle check: a click during playback is dropped rather than restarting the clip.
        if(!_click.isPlaying)
            _click.Play();
    }

    public void PlayWhooshSound()
    {
        if(!_whoosh.isPlaying)
            _whoosh.Play();
    }

    public void PlayChooseHatBoardSound()
    {
        if(!_chooseHatBoard.isPlaying)
            _chooseHatBoard.Play();
    }

    public void OpponentEntersSound()
    {
        if (!_opponentEnters.isPlaying)
            _opponentEnters.Play();
    }

    public void PlayPopUpSound()
    {
        // StartCoroutine needs this component's GameObject to be active, or the pop-up never
        // plays.
        StartCoroutine(TimePopUpSound());
    }

    IEnumerator TimePopUpSound()
    {
        // WaitForSeconds counts scaled time, so a time scale of 0 holds the pop-up back
        // indefinitely.
        yield return new WaitForSeconds(0.5f);
        // The check runs after the wait, so two calls half a second apart play once if the first
        // is still sounding.
        if (!_popUp.isPlaying)
            _popUp.Play();
    }

    public void TimerSound()
    {
        if (!_timer.isPlaying)
            _timer.Play();
    }

    public void TurnDecidedSound()
    {
        _turnDecided.Play();
    }

    public void MoveMark()
    {
        // Toggles: a second call while the mark plays stops it, so two quick calls leave silence.
        if (!_moveMark.isPlaying)
            _moveMark.Play();
        else
            _moveMark.Stop();
    }

    public void SliderDrag()
    {
        // Unguarded, so each drag callback restarts the clip from its start.
        _sliderDrag.Play();
    }

    public void SliderMouseDown()
    {
        _sliderDown.Play();
    }
    public void SliderMouseUp()
    {
        _sliderUp.Play();
    }
    public void MinuteManipulation()
    {
        _minuteManipulate.Play();
    }
    public void ChairsMoving()
    {
        _chairsMoving.Play();
    }

    public void OpponentLeavesSound()
    {
        _leavingOutSound.Play();
    }

    public void LosingSound()
    {
        // Same toggle as MoveMark: calling during playback silences the clip instead of replaying
        // it.
        if (!_losing.isPlaying)
            _losing.Play();
        else
            _losing.Stop();
    }
    
    public void WinningSound()
    {
        if (!_winning.isPlaying)
            _winning.Play();
        else
            _winning.Stop();
    }

    public void BackgroundScorePlay()
    {
        // The background score has an explicit Play and Stop pair. Calling Play while it runs
        // restarts it.
        _backgroundScore.Play();
    }
    
    public void BackgroundScoreStop()
    {
        _backgroundScore.Stop();
    }

    public void ShootSound()
    {
        if (!_shoot.isPlaying)
            _shoot.Play();
        else
            _shoot.Stop();
    }

    public void FallingShellSound()
    {
        if(!_fallingCapsule.isPlaying)
            _fallingCapsule.Play();
        else
            _fallingCapsule.Stop();
    }

    public void PotCollectionSound()
    {
        // Unlike the toggles, a call during playback stops the clip and replays it, so each
        // collection is heard from the start.
        if (!_potCollection.isPlaying)
            _potCollection.Play();
        else
        {
            _potCollection.Stop();
            _potCollection.Play();
        }
    }

    public void DrawSound()
    {
        _draw.Play();
    }

    public void GrabbingChair()
    {
        
    }

    public void kGrabbingChair()
    {
        
    }

    public void StatWindowSound()
    {
        _statWindow.Play();
    }

    public void GunTimerSound()
    {
        _gunTimer.Play();
    }

    public void ChainSwing()
    {
        _chainSwing.Play();
    }

    public void PlayHurryTimer()
    {
        // Starting the hurry timer is guarded, so repeat calls don't restart it. StopHurryTimer
        // ends it unconditionally.
        if (!_hurryTimer.isPlaying)
            _hurryTimer.Play();
    }

    public void StopHurryTimer()
    {
        _hurryTimer.Stop();
    }
}
