/*
 * Binds a UI slider to a bet amount. The plus and minus buttons step it by one between 1 and the
 * cap set by SetMaxBet, a text label mirrors the value, and drag events trigger SoundManager
 * sounds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SliderScript : MonoBehaviour
{
    public Text _betValue;
    public Slider _slider;
    public SoundManager _soundManager;
    public GameObject pointerDrag;

    private int _maxBet;
    
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
    public void ReflectBetChange()
    {
        // The slider holds a float, so the value is truncated for display, e.g. 12.7 shows as 12.
        _betValue.text = ((int)_slider.value).ToString();
    }

    public void Increment()
    {
        _soundManager.MinuteManipulation();
        
        int value = (int)_slider.value;
        // Until SetMaxBet runs, _maxBet is 0, so Increment never raises the value before then.
        if (value < _maxBet)
        {
            value++;
            _slider.value = value;
        }
    }

    public void Decrement()
    {
        //MinuteManipulation sound
        _soundManager.MinuteManipulation();
        
        int value = (int)_slider.value;
        // The floor is 1 while SetMaxBet resets to 0, so stepping down from 1 never reaches 0
        // again.
        if (value > 1)
        {
            value --;
            _slider.value = value;
        }
    }

    public void SetMaxBet(int maxBet)
    {
        _maxBet = maxBet;
        _slider.maxValue = maxBet;
        _slider.value = 0;
        // The label is written directly here rather than through ReflectBetChange.
        _betValue.text = "0";
    }

    public int GetBetValue()
    {
        return (int)_slider.value;
    }

    public void DragBegin()
    {
        _soundManager.SliderMouseDown();
    }

    public void DragEnd()
    {
        _soundManager.SliderMouseUp();
    }

    public void Drag()
    {
        _soundManager.SliderDrag();
    }
}
