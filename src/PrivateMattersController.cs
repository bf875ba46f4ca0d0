/*
 * Builds and runs the private-life screen, which shows asset cards for properties, vehicles,
 * luxury goods and vacations, lets the player own or give up assets, and shows the coach's private
 * finances. On Start it walks PrivateLifeManager.assetDataList and spawns one card per entry into
 * the matching category's content holder, packing cards into rows of at most five and growing that
 * holder's height by one row each time a row is created. The model's currentCategory is the shared
 * state behind GetActiveCategory, GetActiveCurrentRow, SetActiveCurrentRow and the height-saving
 * code, so SwitchActiveCategory must run before anything is spawned into or removed from a
 * category. Changes of ownership update the manager's running totals, the card and the saved game
 * data together. Every frame, Update rewrites the finance labels from the coach's contract and
 * account balance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json;
using UnityEngine.SceneManagement;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.Networking;
using UnityEngine.EventSystems;

public class PrivateMattersController : MonoBehaviour
{
    [SerializeField]
    private enum InventoryCategory
    {
        properties,
        vehicles,
        luxeryGoods,
        vacations
    }

    /// <summary>
    /// Assigned to this component in Awake, so a second controller that wakes later replaces the
    /// reference.
    /// </summary>
    public static PrivateMattersController instance; //singelton instace

    [SerializeField]
    public PrivateMattersModel privateMattersModel; //the model
    [SerializeField]
    public PrivateLifeLocalisation privateLifeLocalisation;
    [SerializeField]
    public PrivateMattersView privateMattersView; //the view

    public Image TestImage; //TEST

    [SerializeField]
    Sprite TestHouse1;
    [SerializeField]
    Sprite TestHouse2;
    [SerializeField]
    Sprite TestHouse3;
    [SerializeField]
    Sprite TestHouse4;
    [SerializeField]
    Sprite TestCar1;
    [SerializeField]
    Sprite TestCar2;
    [SerializeField]
    Sprite TestCar3;
    [SerializeField]
    Sprite TestCar4;
    [SerializeField]
    Sprite TestLuxeryGood1;
    [SerializeField]
    Sprite TestLuxeryGood2;
    [SerializeField]
    Sprite TestLuxeryGood3;
    [SerializeField]
    Sprite TestLuxeryGood4;
    [SerializeField]
    Sprite TestVacation1;
    [SerializeField]
    Sprite TestVacation2;
    [SerializeField]
    Sprite TestVacation3;

    /// <summary>
    /// These inspector toggles act as one-shot editor buttons: OnValidate runs the matching action
    /// and sets the toggle back to false.
    /// </summary>
    [SerializeField]
    private bool create_TestCar1;
    [SerializeField]
    private bool delete_lastAsset;
    [SerializeField]
    private bool delete_AllRows;

    /// <summary>
    /// Unity calls this when an inspector value changes. create_TestCar1 only switches the active
    /// tab to vehicles, delete_lastAsset despawns a card from the current row, and delete_AllRows
    /// despawns every card in every row.
    /// </summary>
    private void OnValidate()
    {
        if (create_TestCar1)
        {
            SwitchActiveCategory(PrivateMattersModel.InventoryCategory.vehicles);
            create_TestCar1 = false;
        }

        if (delete_lastAsset)
        {
            if (GetActiveCurrentRow() != null)
            {
                // Takes child 0 of the current row. GetComponent yields null when that child is
                // not an asset card, and the check below then skips the despawn.
                PrivateAssetHolder assetToDelete = GetActiveCurrentRow().transform.GetChild(0).GetComponent<PrivateAssetHolder>();
                if (assetToDelete != null)
                {
                    DespawnAsset(assetToDelete);
                }
            }
            delete_lastAsset = false;
        }

        if (delete_AllRows)
        {
            DespawnAllRows();
            delete_AllRows = false;
        }
    }


    /// <summary>
    /// Button listeners are added here rather than in OnEnable, so hiding and showing the panel
    /// does not add them a second time.
    /// </summary>
    private void Awake()
    {

        instance = this;

        Coach coach = GameManager.Instance.GetCoachOfCurrentUser();
        decimal salary = coach.CurrentContract.Salary;

        SubscribeButtons();
    }

    /// <summary>
    /// PrivateLifeManager.AllImagesLoadedFromDB is static, so the database image load runs only
    /// while that flag is still false, not once per controller.
    /// </summary>
    private void Start()
    {
        if (!PrivateLifeManager.AllImagesLoadedFromDB)
        {
            PrivateLifeManager.LoadAllImagesFromDB();

            Club currentClub = GameManager.Instance.GetClubOfCurrentUser();
            Coach coach = GameManager.Instance.GetCoachOfCurrentUser();

            ClubOfferCalculator coc = new ClubOfferCalculator();
            ClubOffer clubOffer = new ClubOffer();
            User user = GameManager.Instance.GetCurrentUser();

            float clubStrength = (currentClub.GetAverageClubStrength(Club.SquadType.Professional) + coach.Level) / 2;
            ClubNegotiationSalaryConfigObj salaryClass = GameDesignData.ClubNegotiationConfigs.GetSalaryClassByStrengthValue(clubStrength);
            clubOffer.MaxPossibleYearlySalary = GameDesignData.ClubNegotiationConfigs.GetMaximumCoachSalary();
            int salaryToExpect = (salaryClass.MinPossibleSalary + salaryClass.MaxPossibleSalary) / 2;


            ClubOfferCalculator calc = new ClubOfferCalculator();

            ClubOffer result = calc.CalcualteInitialClubOffer(user.currentClub, user.UserCoach);
        }

        // Cards must exist before the two calls below, because the affordability check only visits
        // holders that SpawnAsset has registered in privateAssets.
        LoadAssetsFromManagerAssetData();
        UpdatePrivateFinancialData();
        CheckIfAssetsAreAffordeable();


    }


    /// <summary>
    /// Re-localizes every time the panel is shown, and re-greys cards because the account balance
    /// may have changed while it was hidden. On the first activation this runs before Start, so no
    /// cards have been spawned yet.
    /// </summary>
    private void OnEnable()
    {
        privateLifeLocalisation.LocalizeAllPrivateLifeTexts();
        CheckIfAssetsAreAffordeable();


    }
    /// <summary>
    /// Both calls set salary, account balance and monthly balance. UpdateFinancialDataGUI runs
    /// second, so in each frame its monthly balance (based on summed maintenance costs) replaces
    /// the one based on PrivateLifeManager.LivingExpenses.
    /// </summary>
    private void Update()
    {
        UpdatePrivateFinancialData();
        UpdateFinancialDataGUI();

    }




    private void UpdatePrivateFinancialData()
    {
        // The contract salary is yearly and decimal division keeps fractions: 120000 gives 10000 a
        // month, and with LivingExpenses of 2500 the monthly balance shows 7500. 100000 would give
        // 8333.33… with no rounding here.
        decimal coachMonthlySalary = GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.Salary / 12;


        privateMattersView.SetSalaryValue(coachMonthlySalary);
        privateMattersView.SetPrivateAccountBalanceValue(GameManager.Instance.GetCoachOfCurrentUser().AccountBalance);
        privateMattersView.SetMonthlyBalanceValue(coachMonthlySalary - PrivateLifeManager.LivingExpenses);
    }

    //>>>>> private matter adjustment functions <<<<<
    public void GainAssetOwnership(PrivateAssetHolder privateAssetHolder)
    {
        // Expects an asset the player does not yet own, since the sell value and maintenance cost
        // are added to the manager's totals without any check.
        PrivateLifeManager.GainOwnershipOfAsset(privateAssetHolder);


        // The running totals change by the holder's own sellValue and maintenanceCost, so
        // LoseAssetOwnership must subtract the same fields to keep them balanced.
        PrivateLifeManager.TotalAssetsValue += privateAssetHolder.sellValue;
        PrivateLifeManager.LivingExpenses += privateAssetHolder.maintenanceCost;
        privateMattersView.SetLivingExpensesValue(PrivateLifeManager.LivingExpenses);
        privateMattersView.SetTotalAssetsValue(PrivateLifeManager.TotalAssetsValue);

        privateAssetHolder.playerOwnsAsset = true;
        privateAssetHolder.ShowOwnershipLabel();
        privateAssetHolder.ShowSellButton();
        privateAssetHolder.HideGreyOverlay();

        // Ownership is held in three places: the holder, its assetData, and the saved game data
        // entry indexed by assetData.id. UpdateFinancialDataGUI sums owned assets from
        // PrivateLifeManager.assetDataList, so all three flags have to move together.
        privateAssetHolder.assetData.playerOwnsAsset = true;
        //on save switch
        GameManager.Instance.Data.PrivateLifeAssets[privateAssetHolder.assetData.id].playerOwnsAsset = true;
        UpdatePrivateFinancialData();


    }

    /// <summary>
    /// Mirror of GainAssetOwnership. It subtracts the same two values, turns the card back to its
    /// buy state and clears all three ownership flags, so it should only be called for an asset
    /// that is owned.
    /// </summary>
    public void LoseAssetOwnership(PrivateAssetHolder privateAssetHolder)
    {
        PrivateLifeManager.LoseOwnershipOfAsset(privateAssetHolder);
        PrivateLifeManager.TotalAssetsValue -= privateAssetHolder.sellValue;
        PrivateLifeManager.LivingExpenses -= privateAssetHolder.maintenanceCost;
        privateMattersView.SetLivingExpensesValue(PrivateLifeManager.LivingExpenses);
        privateMattersView.SetTotalAssetsValue(PrivateLifeManager.TotalAssetsValue);

        privateAssetHolder.playerOwnsAsset = false;
        privateAssetHolder.HideOwnershipLabel();
        privateAssetHolder.ShowBuyButton();

        privateAssetHolder.assetData.playerOwnsAsset = false;
        //on save switch
        GameManager.Instance.Data.PrivateLifeAssets[privateAssetHolder.assetData.id].playerOwnsAsset = false;
        UpdatePrivateFinancialData();


    }

    //>>>>> private life asset FUNCTIONS <<<<<
    //spawn an asset from inside the list on the next spot avaible
    PrivateAssetHolder SpawnAsset(PrivateLifeManager.AssetData assetData, Sprite sprite, decimal cost, decimal sellValue, decimal maintenanceCost, int mentalConstitution, int mentalChangeDuritonWeeks, int playerReputation, int generalReputation, string allResults, PrivateAssetRow parentRow)
    {

        // rowExpanded records whether this call created a row, so the content holder grows by
        // exactly one row height for each new row and not for each card.
        bool rowExpanded = false;
        int assetsCount = 0;

        if (parentRow != null)
        {
            assetsCount = parentRow.assetsCount;
        }


        // A new row is started when the category has no current row yet or the current row already
        // holds five cards. For example, 12 vehicles produce rows of 5, 5 and 2, so three rows are
        // created and the holder grows three times.
        if (parentRow == null || assetsCount == 5)
        {
            rowExpanded = true;
            parentRow = SpawnNewAssetScrollRow();
        }

        // CreatePrivateAsset parents the card under GetActiveCurrentRow(). When a row was just
        // created, SpawnNewAssetScrollRow has already made it current, so the card starts out
        // under the right row.
        PrivateAssetHolder privateAsset = CreatePrivateAsset();

        string nameOfCoach = "";
        privateAsset.Setup(nameOfCoach, sprite, cost, sellValue, maintenanceCost, mentalConstitution, mentalChangeDuritonWeeks, playerReputation, generalReputation, allResults, "", new List<KeyTuple<PrivateLifeManager.Effect, float>>());
        privateAsset.privateMattersController = this;
        privateAsset.assetData = assetData;

        // The card is moved onto the row, parented to it and placed last, so it appears after the
        // cards spawned earlier in that row.
        privateAsset.transform.position = parentRow.transform.position;
        privateAsset.transform.SetParent(parentRow.transform);
        privateAsset.transform.SetAsLastSibling();

        //Update ownership Visualisation for the first time with the data of the assetData
        privateAsset.playerOwnsAsset = privateAsset.assetData.playerOwnsAsset;

        // Only owned cards are switched to the sell button and ownership label here. Unowned cards
        // get no calls at this point.
        if (privateAsset.assetData.playerOwnsAsset)
        {
            privateAsset.ShowSellButton();
            privateAsset.ShowOwnershipLabel();

        }


        //move the placeholders to the end again
        if (parentRow.spacePlaceholder1 != null)
        {
            parentRow.spacePlaceholder1.transform.SetAsLastSibling();
        }
        if (parentRow.spacePlaceholder2 != null)
        {
            parentRow.spacePlaceholder2.transform.SetAsLastSibling();
        }
        if (parentRow.spacePlaceholder3 != null)
        {
            parentRow.spacePlaceholder3.transform.SetAsLastSibling();
        }
        if (parentRow.spacePlaceholder4 != null)
        {
            parentRow.spacePlaceholder4.transform.SetAsLastSibling();
        }



        // The first card in an empty row sets HeightOfOneRow from its own RectTransform height.
        // Later cards instead remove one placeholder, so the row keeps a fixed number of slots.
        // With a card height of 300, each new row adds 300 + 36 = 336 to the content holder.
        if (parentRow.assetsCount != 0)
        {
            parentRow.RemoveSpacePlaceholder();
        }
        else
        {
            privateMattersModel.HeightOfOneRow = privateAsset.GetComponent<RectTransform>().sizeDelta.y;
        }

        // The count is raised only after the zero check above, so that check sees how many cards
        // the row held before this one.
        parentRow.assetsCount = parentRow.assetsCount + 1;

        privateAsset.parentRowScript = parentRow;
        // The row's MyAssets list is used when the row is emptied. The model's privateAssets list,
        // added below, is what CheckIfAssetsAreAffordeable walks.
        privateAsset.parentRowScript.MyAssets.Add(privateAsset);

        privateMattersModel.privateAssets.Add(privateAsset);


        // The holder to grow is chosen by the asset's PrivateLifeManager category, but the new
        // height is saved under the model's currentCategory. Callers must therefore switch to the
        // asset's tab first, as LoadAssetsFromManagerAssetData does.
        if (rowExpanded)
        {
            IncreaseContentHolderHeightByOneRow(privateAsset.assetData.category);
        }

        privateLifeLocalisation.LocalizePrivateAsset(privateAsset);
        CheckIfAssetsAreAffordeable();
        UpdateFinancialDataGUI();
        return privateAsset;
    }


    //despawn structure so that the row gets deleted if it has no elements anymore - before the last element is deleted an placeholder is added so that the other rows dont jump to the right
    void DespawnAsset(PrivateAssetHolder privateAsset)
    {

        // A null holder skips removal, but affordability and the finance labels are still
        // refreshed.
        if (privateAsset != null)
        {


            // With three cards in a row, removing one leaves assetsCount at 2 and adds one
            // placeholder in its slot. When a card is the only one in its row,
            // DespawnAssetScrollRow removes the card and the row together.
            if (privateAsset.parentRowScript.assetsCount > 1)
            {
                privateAsset.parentRowScript.AddSpacePlaceholder();
                privateAsset.parentRowScript.MyAssets.Remove(privateAsset);
                privateAsset.parentRowScript.assetsCount = privateAsset.parentRowScript.assetsCount - 1;
                privateMattersModel.privateAssets.Remove(privateAsset);
                DestroyPrivateAsset(privateAsset);

            }
            else
            {
                DespawnAssetScrollRow(privateAsset.parentRowScript);

            }
        }


        // Refreshes run after the removal. Destroy is deferred until the end of the frame, but the
        // holder has already left privateAssets, so the check skips it.
        CheckIfAssetsAreAffordeable();
        UpdateFinancialDataGUI();

    }



    /// <summary>
    /// Requires the active category to have a current row, because the parent comes from
    /// GetActiveCurrentRow() and a null row has no transform.
    /// </summary>
    PrivateAssetHolder CreatePrivateAsset()
    {
        return Instantiate(privateMattersModel.AssetHolderPrefab, GetActiveCurrentRow().transform).GetComponent<PrivateAssetHolder>();
    }

    void DestroyPrivateAsset(PrivateAssetHolder privateAsset)
    {
        if (privateAsset != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the card object stays in
            // the hierarchy until then.
            Destroy(privateAsset.gameObject);
        }
    }

    //>>>>> row FUNCTIONS <<<<<
    PrivateAssetRow SpawnNewAssetScrollRow()
    {
        // The row is created inside the active category's content holder, recorded in AssetRows
        // and made that category's current row, so the following spawns fill it.
        PrivateAssetRow newRow = Instantiate(privateMattersModel.AssetRowPrefab, GetActiveCategory()).GetComponent<PrivateAssetRow>();
        privateMattersModel.AssetRows.Add(newRow);
        SetActiveCurrentRow(newRow);
        return newRow;
    }
    /// <summary>
    /// Takes the row's cards out of the row and model bookkeeping, destroys them, shrinks the
    /// active content holder by one row, picks another row as current, and then releases the row
    /// through Pool.
    /// </summary>
    void DespawnAssetScrollRow(PrivateAssetRow privateAssetRow)
    {
        if (privateAssetRow != null)
        {
            List<PrivateAssetHolder> rowAssetsToDelete = new List<PrivateAssetHolder>();
            for (int i = 0; i < privateAssetRow.MyAssets.Count; i++)
            {
                PrivateAssetHolder assetHolderToAdd = privateAssetRow.MyAssets[i];
                rowAssetsToDelete.Add(assetHolderToAdd);
                assetHolderToAdd.parentRowScript.AddSpacePlaceholder();
                assetHolderToAdd.parentRowScript.MyAssets.Remove(assetHolderToAdd);
                assetHolderToAdd.parentRowScript.assetsCount = assetHolderToAdd.parentRowScript.assetsCount - 1;
                privateMattersModel.privateAssets.Remove(assetHolderToAdd);

            }
            for (int i = 0; i < rowAssetsToDelete.Count; i++)
            {
                DestroyPrivateAsset(rowAssetsToDelete[i]);
            }


            // The holder to shrink is taken from the active category's current row, so the row
            // being removed must belong to the active category.
            ReduceContentHolderHeightByOneRow();
            // childCount still includes the row being removed, because it is released only further
            // down.
            int amountChildren = GetActiveCurrentRow().transform.parent.childCount;
            if (amountChildren > 1)
            {
                // The last child becomes the new current row unless it is the row being removed,
                // in which case the one before it is used. With rows A, B, C, removing C makes B
                // current, while removing A makes C current.
                PrivateAssetRow nextRow = GetActiveCurrentRow().transform.parent.GetChild(amountChildren - 1).GetComponent<PrivateAssetRow>();
                if (nextRow == privateAssetRow)
                {
                    nextRow = GetActiveCurrentRow().transform.parent.GetChild(amountChildren - 2).GetComponent<PrivateAssetRow>();
                }

                if (nextRow != null)
                {
                    SetActiveCurrentRow(nextRow);
                }
                else
                {
                    LOG.PrintSingle("PM LOG - ERROR no next child found", LOG.COLOR.red, "#PrivateLife");
                }
            }
            else if (amountChildren == 1)
            {
                // Only the removed row was left, so the category has no current row. The next
                // SpawnAsset then sees null and creates a fresh row.
                SetActiveCurrentRow(null);
            }





            // The row leaves AssetRows before it is released, so later passes over AssetRows do
            // not reach it.
            privateMattersModel.AssetRows.Remove(privateAssetRow);
            DestroyRow(privateAssetRow.gameObject);
        }
    }


    void DestroyRow(GameObject row)
    {
        Pool.Destroy(row);
    }

    /// <summary>
    /// Every card is collected before any is despawned, because despawning removes entries from
    /// MyAssets and AssetRows while they would still be iterated. Each card goes through
    /// DespawnAsset, so a row disappears when its last card does.
    /// </summary>
    void DespawnAllRows()
    {
        List<PrivateAssetHolder> privateAssetHoldersToDelete = new List<PrivateAssetHolder>();


        // AssetRows holds rows from every category, not only the active one.
        int rowAmount = privateMattersModel.AssetRows.Count;
        for (int i = 0; i < rowAmount; i++)
        {
            PrivateAssetRow rowToDelete = privateMattersModel.AssetRows[i];
            for (int j = 0; j < rowToDelete.MyAssets.Count; j++)
            {
                privateAssetHoldersToDelete.Add(rowToDelete.MyAssets[j]);
            }
        }

        for (int i = 0; i < privateAssetHoldersToDelete.Count; i++)
        {
            DespawnAsset(privateAssetHoldersToDelete[i]);
        }
    }

    /// <summary>
    /// The step of HeightOfOneRow + 36 matches IncreaseContentHolderHeightByOneRow. With rows 300
    /// high, a holder of 1008 (three rows) shrinks to 672.
    /// </summary>
    void ReduceContentHolderHeightByOneRow()
    {
        RectTransform contentRectTransform = GetActiveCurrentRow().transform.parent.GetComponent<RectTransform>();
        Vector2 currentSizeDelta = contentRectTransform.sizeDelta;
        // sizeDelta is replaced with a new vector because Vector2 is a value type. Changing the
        // copied y alone would not resize the RectTransform.
        contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, contentRectTransform.sizeDelta.y - privateMattersModel.HeightOfOneRow - 36);

        SaveContentHolderHeightForCurrentCategory();
    }
    /// <summary>
    /// Finds the content holder as the parent of that category's current row, which SpawnAsset has
    /// just set. The model's CurrentRow fields for the other tabs are not touched.
    /// </summary>
    void IncreaseContentHolderHeightByOneRow(PrivateLifeManager.InventoryCategory category)
    {
        // A category that matches none of the four branches leaves this null, and the sizeDelta
        // access below then fails.
        RectTransform contentRectTransform = null;
        if (category == PrivateLifeManager.InventoryCategory.properties)
        {
            contentRectTransform = privateMattersModel.CurrentRowProperties.transform.parent.GetComponent<RectTransform>();
        }
        else if (category == PrivateLifeManager.InventoryCategory.vehicles)
        {
            contentRectTransform = privateMattersModel.CurrentRowVehicles.transform.parent.GetComponent<RectTransform>();
        }
        else if (category == PrivateLifeManager.InventoryCategory.luxuryGoods)
        {
            contentRectTransform = privateMattersModel.CurrentRowLuxeryGoods.transform.parent.GetComponent<RectTransform>();
        }
        else if (category == PrivateLifeManager.InventoryCategory.holidays)
        {
            contentRectTransform = privateMattersModel.CurrentRowVacations.transform.parent.GetComponent<RectTransform>();
        }


        // Adds one row height plus 36: with HeightOfOneRow 300, a holder at 336 becomes 672.
        Vector2 currentSizeDelta = contentRectTransform.sizeDelta;
        contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, contentRectTransform.sizeDelta.y + privateMattersModel.HeightOfOneRow + 36);

        // The saved value is read back by SwitchActiveCategory whenever this tab is shown again.
        SaveContentHolderHeightForCurrentCategory();
    }

    /// <summary>
    /// Stores the active holder's current height under the model's currentCategory. The holder is
    /// found through the current row, so that row must exist when this is called.
    /// </summary>
    void SaveContentHolderHeightForCurrentCategory()
    {
        switch (privateMattersModel.currentCategory)
        {
            case PrivateMattersModel.InventoryCategory.properties:
                privateMattersModel.TotalContentAreaHightProperties = GetActiveCurrentRow().transform.parent.GetComponent<RectTransform>().sizeDelta.y;
                break;
            case PrivateMattersModel.InventoryCategory.vehicles:
                privateMattersModel.TotalContentAreaHightVehicles = GetActiveCurrentRow().transform.parent.GetComponent<RectTransform>().sizeDelta.y;
                break;
            case PrivateMattersModel.InventoryCategory.luxeryGoods:
                privateMattersModel.TotalContentAreaHightLuxeryGoods = GetActiveCurrentRow().transform.parent.GetComponent<RectTransform>().sizeDelta.y;
                break;
            case PrivateMattersModel.InventoryCategory.vacations:
                privateMattersModel.TotalContentAreaHightVacations = GetActiveCurrentRow().transform.parent.GetComponent<RectTransform>().sizeDelta.y;
                break;
            default:
                Debug.Log("PM - Log ERROR No Category");
                break;
        }


    }
    /// <summary>
    /// Maps the model's currentCategory to one of the four content holders. An unmatched value
    /// returns null after two error logs.
    /// </summary>
    Transform GetActiveCategory()
    {
        Transform activeCategory = null;
        switch (privateMattersModel.currentCategory)
        {
            case PrivateMattersModel.InventoryCategory.properties:
                activeCategory = privateMattersModel.PropertyContentHolder.transform;
                break;
            case PrivateMattersModel.InventoryCategory.vehicles:
                activeCategory = privateMattersModel.VehicleContentHolder.transform;
                break;
            case PrivateMattersModel.InventoryCategory.luxeryGoods:
                activeCategory = privateMattersModel.LuxeryGoodContentHolder.transform;
                break;
            case PrivateMattersModel.InventoryCategory.vacations:
                activeCategory = privateMattersModel.VacationContentHolder.transform;
                break;
            default:
                LOG.PrintSingle("PM Log - ERROR No Category", LOG.COLOR.red, "#PrivateLife");
                break;
        }

        if (activeCategory == null)
        {
            Debug.Log("ERROR - No Private Matter Inventory Category found");
        }

        return activeCategory;
    }

    /// <summary>
    /// Each category keeps its own current row in the model. A null result is normal for a category
    /// with no rows yet, and SpawnAsset handles it by creating a row, but the error is still
    /// logged.
    /// </summary>
    PrivateAssetRow GetActiveCurrentRow()
    {
        PrivateAssetRow activeCurrentRow = null;

        switch (privateMattersModel.currentCategory)
        {
            case PrivateMattersModel.InventoryCategory.properties:
                activeCurrentRow = privateMattersModel.CurrentRowProperties;
                break;
            case PrivateMattersModel.InventoryCategory.vehicles:
                activeCurrentRow = privateMattersModel.CurrentRowVehicles;

                break;
            case PrivateMattersModel.InventoryCategory.luxeryGoods:
                activeCurrentRow = privateMattersModel.CurrentRowLuxeryGoods;

                break;
            case PrivateMattersModel.InventoryCategory.vacations:
                activeCurrentRow = privateMattersModel.CurrentRowVacations;

                break;
            default:
                Debug.Log("PMERROR No Category");
                break;
        }

        // Building this log message calls GetActiveCategory, so it also depends on currentCategory
        // mapping to a holder.
        if (activeCurrentRow == null)
        {
            Debug.Log("ERROR - No Current Row found in " + GetActiveCategory().name);
        }

        return activeCurrentRow;
    }

    /// <summary>
    /// Writes the row into the slot of the model's currentCategory. Passing null is allowed and is
    /// how DespawnAssetScrollRow marks a category as having no rows left.
    /// </summary>
    void SetActiveCurrentRow(PrivateAssetRow newCurrentRow)
    {
        PrivateAssetRow activeCurrentRow = null;

        switch (privateMattersModel.currentCategory)
        {
            case PrivateMattersModel.InventoryCategory.properties:
                privateMattersModel.CurrentRowProperties = newCurrentRow;
                break;
            case PrivateMattersModel.InventoryCategory.vehicles:
                privateMattersModel.CurrentRowVehicles = newCurrentRow;
                break;
            case PrivateMattersModel.InventoryCategory.luxeryGoods:
                privateMattersModel.CurrentRowLuxeryGoods = newCurrentRow;
                break;
            case PrivateMattersModel.InventoryCategory.vacations:
                privateMattersModel.CurrentRowVacations = newCurrentRow;
                break;
            default:
                Debug.Log("PMERROR No Category");
                break;
        }

        if (activeCurrentRow == null)
        {
            Debug.Log("ERROR - No Current Row found in " + GetActiveCategory().name);
        }
    }


    /// <summary>
    /// Resets all four tab buttons and hides all four holders, then highlights, selects and shows
    /// only the chosen tab, and points the shared ScrollRect at its holder.
    /// </summary>
    void SwitchActiveCategory(PrivateMattersModel.InventoryCategory newCategory)
    {
        privateMattersView.PropertiesButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Original;
        privateMattersView.VehiclesButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Original;
        privateMattersView.LuxeryGoodsButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Original;
        privateMattersView.VacationButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Original;


        // All holders are hidden before the chosen one is shown again, so at most one category is
        // visible after the switch.
        privateMattersModel.PropertyContentHolder.gameObject.SetActive(false);
        privateMattersModel.VehicleContentHolder.gameObject.SetActive(false);
        privateMattersModel.LuxeryGoodContentHolder.gameObject.SetActive(false);
        privateMattersModel.VacationContentHolder.gameObject.SetActive(false);
        // currentCategory is set before the branch, so the row and height helpers called later act
        // on the new tab.
        privateMattersModel.currentCategory = newCategory;

        RectTransform contentRectTransform;
        Debug.Log("New Category " + newCategory);
        switch (newCategory)
        {
            case PrivateMattersModel.InventoryCategory.properties:

                privateMattersView.PropertiesButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Active;
                privateMattersModel.PropertyContentHolder.gameObject.SetActive(true);
                privateMattersView.PropertiesButton.Select();
                privateMattersView.ButtonControlScript.SetActiveButton(privateMattersView.PropertiesButton);
                privateMattersView.ButtonControlScript.activeButton = privateMattersView.PropertiesButton;


                // Reapplies the height last saved by SaveContentHolderHeightForCurrentCategory for
                // properties.
                contentRectTransform = privateMattersModel.PropertyContentHolder.GetComponent<RectTransform>();
                contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, privateMattersModel.TotalContentAreaHightProperties);

                // A single ScrollRect serves all tabs, so its content has to point at the holder
                // that is now visible or scrolling would move a hidden one.
                privateMattersModel.MainScrollRect.content = privateMattersModel.PropertyContentHolder.transform.GetComponent<RectTransform>();

                break;
            case PrivateMattersModel.InventoryCategory.vehicles:

                privateMattersView.VehiclesButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Active;
                privateMattersModel.VehicleContentHolder.gameObject.SetActive(true);
                privateMattersView.VehiclesButton.Select();
                privateMattersView.ButtonControlScript.SetActiveButton(privateMattersView.VehiclesButton);
                privateMattersView.ButtonControlScript.activeButton = privateMattersView.VehiclesButton;


                contentRectTransform = privateMattersModel.PropertyContentHolder.GetComponent<RectTransform>();
                contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, privateMattersModel.TotalContentAreaHightVehicles);
                privateMattersModel.MainScrollRect.content = privateMattersModel.VehicleContentHolder.transform.GetComponent<RectTransform>();

                break;
            case PrivateMattersModel.InventoryCategory.luxeryGoods:

                privateMattersView.LuxeryGoodsButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Active;
                privateMattersModel.LuxeryGoodContentHolder.gameObject.SetActive(true);
                privateMattersView.LuxeryGoodsButton.Select();
                privateMattersView.ButtonControlScript.SetActiveButton(privateMattersView.LuxeryGoodsButton);
                privateMattersView.ButtonControlScript.activeButton = privateMattersView.LuxeryGoodsButton;

                contentRectTransform = privateMattersModel.PropertyContentHolder.GetComponent<RectTransform>();
                contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, privateMattersModel.TotalContentAreaHightLuxeryGoods);
                privateMattersModel.MainScrollRect.content = privateMattersModel.LuxeryGoodContentHolder.transform.GetComponent<RectTransform>();

                break;
            case PrivateMattersModel.InventoryCategory.vacations:

                privateMattersView.VacationButton.transform.GetComponent<Button_Interaction>().cid = Button_Interaction.ColorID.Active;
                privateMattersModel.VacationContentHolder.gameObject.SetActive(true);
                privateMattersView.VacationButton.Select();
                privateMattersView.ButtonControlScript.SetActiveButton(privateMattersView.VacationButton);
                privateMattersView.ButtonControlScript.activeButton = privateMattersView.VacationButton;

                contentRectTransform = privateMattersModel.PropertyContentHolder.GetComponent<RectTransform>();
                contentRectTransform.sizeDelta = new Vector2(contentRectTransform.sizeDelta.x, privateMattersModel.TotalContentAreaHightVacations);
                privateMattersModel.MainScrollRect.content = privateMattersModel.VacationContentHolder.transform.GetComponent<RectTransform>();

                break;
            default:
                Debug.Log("PMERROR No Category found in parameter " + newCategory);
                break;
        }

        // Re-greys cards because the newly visible tab may hold cards whose state was last checked
        // with an older balance.
        CheckIfAssetsAreAffordeable();
    }

    /// <summary>
    /// Hover sounds use an EventTrigger, which is added only if the button lacks one. A new
    /// PointerEnter entry is appended on each call, so this must run once per button, as it does
    /// from Awake.
    /// </summary>
    void SubscribeButtons()
    {
        foreach (Button btn in new List<Button>() { privateMattersView.PropertiesButton, privateMattersView.VehiclesButton, privateMattersView.LuxeryGoodsButton, privateMattersView.VacationButton })
        {
            /* hover buttons entry */
            var trigger = btn.gameObject.GetComponent<EventTrigger>();
            // Reuses an existing EventTrigger so that any entries already set up on the button are
            // kept.
            if (trigger == null)
            {
                trigger = btn.gameObject.AddComponent<EventTrigger>();
            }
            // The callback checks btn.interactable when it fires, so disabled tabs stay silent.
            // Each foreach iteration captures its own btn.
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerEnter;

            entry.callback.AddListener
            (
                (data) => { if (btn.interactable) { SettingsService.SoundMgr.PlayOnHover(); } }
            );
            trigger.triggers.Add(entry);
            /* end */
        }


        // Each tab button only switches the category. Highlighting and scroll target changes
        // happen inside SwitchActiveCategory.
        privateMattersView.PropertiesButton.onClick.AddListener(() =>
        {
            SwitchActiveCategory(PrivateMattersModel.InventoryCategory.properties);
        });

        privateMattersView.VehiclesButton.onClick.AddListener(() =>
        {
            SwitchActiveCategory(PrivateMattersModel.InventoryCategory.vehicles);
        });

        privateMattersView.LuxeryGoodsButton.onClick.AddListener(() =>
        {
            SwitchActiveCategory(PrivateMattersModel.InventoryCategory.luxeryGoods);
        });

        privateMattersView.VacationButton.onClick.AddListener(() =>
        {
            SwitchActiveCategory(PrivateMattersModel.InventoryCategory.vacations);
        });
    }

    /// <summary>
    /// Spawns one card per entry of assetDataList, in list order, switching tabs whenever the
    /// entry's category differs from the current one. Because each tab remembers its current row,
    /// an order such as property, property, vehicle, property still places the third property next
    /// to the first two.
    /// </summary>
    private void LoadAssetsFromManagerAssetData()
    {
        int countAssetsInAsstesData = 0;
        Rect contentArea = privateMattersModel.PropertyContentHolder.GetComponent<RectTransform>().rect;
        contentArea.height = 0;



        for (int i = 0; i < PrivateLifeManager.assetDataList.Count; i++)
        {
            // The two category enums are compared by their numeric values, so this check only
            // skips switching correctly when both enums list their categories in the same order.
            // The branches below map them by name.
            if ((int)privateMattersModel.currentCategory != (int)PrivateLifeManager.assetDataList[i].category)
            {
                if (PrivateLifeManager.assetDataList[i].category == PrivateLifeManager.InventoryCategory.properties)
                {
                    SwitchActiveCategory(PrivateMattersModel.InventoryCategory.properties);
                }
                else if (PrivateLifeManager.assetDataList[i].category == PrivateLifeManager.InventoryCategory.vehicles)
                {
                    SwitchActiveCategory(PrivateMattersModel.InventoryCategory.vehicles);
                }
                else if (PrivateLifeManager.assetDataList[i].category == PrivateLifeManager.InventoryCategory.luxuryGoods)
                {
                    SwitchActiveCategory(PrivateMattersModel.InventoryCategory.luxeryGoods);
                }
                else if (PrivateLifeManager.assetDataList[i].category == PrivateLifeManager.InventoryCategory.holidays)
                {
                    SwitchActiveCategory(PrivateMattersModel.InventoryCategory.vacations);
                }
            }
            // Passes 0, 0, 0, -10 and an empty string for the mental, reputation and results
            // parameters of every card loaded here, and targets the current row of the tab just
            // selected.
            SpawnAsset(PrivateLifeManager.assetDataList[i], PrivateLifeManager.assetDataList[i].sprite, PrivateLifeManager.assetDataList[i].cost, PrivateLifeManager.assetDataList[i].sellValue, PrivateLifeManager.assetDataList[i].maintenanceCost, 0, 0, 0, -10, "", GetActiveCurrentRow());
            countAssetsInAsstesData++;
        }

        // set the switch back to the first category
        SwitchActiveCategory(PrivateMattersModel.InventoryCategory.properties);

    }


    /// <summary>
    /// A card is greyed when its cost is strictly above the coach's account balance and the player
    /// does not own it. With a balance of 50000, a cost of 50000 stays clear and 50001 is greyed.
    /// Owned cards are never greyed.
    /// </summary>
    public void CheckIfAssetsAreAffordeable()
    {
        for (int i = 0; i < privateMattersModel.privateAssets.Count; i++)
        {
            PrivateAssetHolder privateAssetHolderToCheck = privateMattersModel.privateAssets[i];
            // Cost is read from assetData, not from the holder's own cost passed to Setup.
            if (privateAssetHolderToCheck.assetData.cost > GameManager.Instance.GetCoachOfCurrentUser().AccountBalance && !privateAssetHolderToCheck.playerOwnsAsset)
            {
                privateAssetHolderToCheck.ShowGreyOverlay();
            }
            else
            {
                privateAssetHolderToCheck.HideGreyOverlay();
            }
        }
    }

    /// <summary>
    /// Recomputes living expenses and asset value from the owned flags in assetDataList, instead of
    /// from PrivateLifeManager's running totals. Owned assets worth 15000 and 5000 with upkeep of
    /// 300 and 200, a balance of 20000 and a 60000 salary give living expenses of 500, assets of
    /// 20000, a total of 40000 and a monthly balance of 4500.
    /// </summary>
    public void UpdateFinancialDataGUI()
    {
        decimal allMaintenanceCosts;
        allMaintenanceCosts = new decimal(0);
        decimal sellValueOfOwnedAssets;
        sellValueOfOwnedAssets = new decimal(0);


        // Only entries flagged playerOwnsAsset count, so an empty list or one with no owned assets
        // shows zero for both sums.
        for (int i = 0; i < PrivateLifeManager.assetDataList.Count; i++)
        {
            PrivateLifeManager.AssetData data = PrivateLifeManager.assetDataList[i];
            if (data.playerOwnsAsset)
            {
                allMaintenanceCosts += data.maintenanceCost;
                sellValueOfOwnedAssets += data.sellValue;
            }
        }
        privateMattersView.SetLivingExpensesValue(allMaintenanceCosts);
        privateMattersView.SetSalaryValue(GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.Salary / 12);
        privateMattersView.SetMonthlyBalanceValue((GameManager.Instance.GetCoachOfCurrentUser().CurrentContract.Salary / 12) - allMaintenanceCosts);
        privateMattersView.SetPrivateAccountBalanceValue(GameManager.Instance.GetCoachOfCurrentUser().AccountBalance);
        privateMattersView.SetAssetsAndInvestmentsValue(sellValueOfOwnedAssets);
        // Total assets are the account balance plus the sell value of owned assets. Maintenance
        // costs are not subtracted here.
        privateMattersView.SetTotalAssetsValue(GameManager.Instance.GetCoachOfCurrentUser().AccountBalance + sellValueOfOwnedAssets);

    }



}
