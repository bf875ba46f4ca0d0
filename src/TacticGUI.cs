/*
 * Hides its own GameObject as soon as it awakes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TacticGUI : MonoBehaviour
{
    void Awake()
    {
        this.gameObject.SetActive(false);
    }
}
