/*
 * Each frame advances a percentage toward 100 at speed units per second and shows its whole part
 * as text, or a fixed label once it reaches 100, while mirroring it in an image fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class RadialProgressBar : MonoBehaviour
{
    public Transform LoadingBar;
    public Transform TextIndicator;

    [SerializeField] float currentAmount;
    [SerializeField] float speed;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (currentAmount < 100)
        {
            currentAmount += speed * Time.deltaTime;
            TextIndicator.GetComponent<Text>().text = ((int)currentAmount).ToString()+" ";
            
        }
        else
        {
            TextIndicator.GetComponent<Text>().text = "Sealed";
        }

        // Dividing by 100 maps the percentage onto fillAmount's 0 to 1 range, e.g. 40 becomes 0.4.
        LoadingBar.GetComponent<Image>().fillAmount = currentAmount / 100;
    }
}
