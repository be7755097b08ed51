using UnityEngine;

/// <summary>
/// Awake, Start and Update are all empty, so this component adds no behaviour.
/// </summary>
public class SeperateCleanGameController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void Awake()
    {
    }
}
