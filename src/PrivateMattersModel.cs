/*
 * Holds the scene references, prefabs and running state for a private-assets screen, and has no
 * behaviour of its own. Each of the four InventoryCategory values has its own content holder,
 * current row and accumulated content height. HeightOfOneRow stays 0 until it is set, with
 * RowHeightWasMeasured as its flag. The two lists at the end gather the holders and rows spawned
 * from the prefabs.
 */
using System.Collections.Generic;
using UnityEngine;
using Utils;
using UnityEngine.UI;

public class PrivateMattersModel : MonoBehaviour
{
    [Header("References")]
    [SerializeField] public Transform PropertyContentHolder;
    [SerializeField] public Transform VehicleContentHolder;
    [SerializeField] public Transform LuxeryGoodContentHolder;
    [SerializeField] public Transform VacationContentHolder;
    [SerializeField] public ScrollRect MainScrollRect;
    [SerializeField] public PrivateAssetRow CurrentRowProperties;
    [SerializeField] public PrivateAssetRow CurrentRowVehicles;
    [SerializeField] public PrivateAssetRow CurrentRowLuxeryGoods;
    [SerializeField] public PrivateAssetRow CurrentRowVacations;
    /// <summary>
    /// Heights start at 0 and are kept per category, so each category's scroll content size is
    /// tracked on its own.
    /// </summary>
    [SerializeField] public float TotalContentAreaHightProperties = 0;
    [SerializeField] public float TotalContentAreaHightVehicles = 0;
    [SerializeField] public float TotalContentAreaHightLuxeryGoods = 0;
    [SerializeField] public float TotalContentAreaHightVacations = 0;
    [SerializeField] public PrivateAssetHolder currentAssetHolder;
    [SerializeField] public bool infoPopupIsPresent = false;
    [SerializeField] public InventoryCategory currentCategory;


    [Header("Values")]
    [SerializeField] public bool RowHeightWasMeasured = false;
    [SerializeField] public float HeightOfOneRow = 0;


    [Header("Prefabs")]
    [SerializeField] public GameObject AssetHolderPrefab;
    [SerializeField] public GameObject AssetRowPrefab;
    [SerializeField] public GameObject PrivateLifeInfoPopUpPrefab;
    [SerializeField] public GameObject PrivateLifeBuyConfirmPopupPrefab;
    [SerializeField] public GameObject PrivateLifeSellConfirmPopupPrefab;

    /// <summary>
    /// The member order fixes the serialized integer value of currentCategory, so inserting a
    /// member shifts what saved values mean.
    /// </summary>
    [SerializeField]
    public enum InventoryCategory
    {
        properties,
        vehicles,
        luxeryGoods,
        vacations,
    }


    [Header("Current Objects")]
    [SerializeField] public List<PrivateAssetHolder> privateAssets = new List<PrivateAssetHolder>();
    [SerializeField] public List<PrivateAssetRow> AssetRows = new List<PrivateAssetRow>();


}
