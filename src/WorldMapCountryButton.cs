using UnityEngine;
using UnityEngine.UI;

public class WorldMapCountryButton : MonoBehaviour
{
    [SerializeField] private Transform _country;
    private Image[] _flagImages;

    // Start is called before the first frame update
    void Start()
    {
        _flagImages = GetComponentsInChildren<Image>();
    }

    public Transform GetCountry { get { return _country; } }
}
