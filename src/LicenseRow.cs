using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds one licence category and its text cells for five leagues.
/// </summary>
public class LicenseRow : MonoBehaviour
{
    #region FIELDS

    public CellComponentText Category;
    public CellComponentText League01;
    public CellComponentText League02;
    public CellComponentText League03;
    public CellComponentText League04;
    public CellComponentText League05;
    
    #endregion

    #region FUNCTIONALITY

    // Start is called before the first frame update
    private void Start()
    {
        
    }

    // Update is called once per frame
    private void Update()
    {
        
    }

    #endregion

}
