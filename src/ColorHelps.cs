using UnityEngine;

/// <summary>
/// Holds no state and does nothing on Start or Update.
/// </summary>
public class ColorHelps : MonoBehaviour
{
 
    // Use this for initialization
    void Start()
    {
  
    }

    // Update is called once per frame
    void Update()
    {
  

    }



}  
