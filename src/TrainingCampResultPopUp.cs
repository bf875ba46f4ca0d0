/*
 * Builds a results table after a training camp and animates each kicker's strength, morale,
 * training, freshness and stamina from start to end values. Start values come either from inbox
 * entries or from TrainingMgr2.TempTrainingData keyed by kicker ID; in the live case the kicker's
 * current stats are the end values. Each row starts its own coroutines, which animate over
 * BarTimer seconds. participatingKickers holds the shown kickers in row order, both for the
 * spec-sheet buttons and as the raw list given to SortingHelper. When the sorting helper reports a
 * change, UpdateTable rebuilds the rows from the sorted list with static values and no animation.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Collections;
using DorlaRen.Math;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class TrainingCampResultPopUp : KickerListGUI, IPopUp
{
    public TextMeshProUGUI TxtWindowTitle;
    public Button BtnBack;
    public DataTable Table;
    public Transform TableRect;
    public GameObject KickerCell;
    /// <summary>
    /// Length in seconds of every bar and number animation.
    /// </summary>
    private float BarTimer = 3f;
    /// <summary>
    /// Spawned rows. Its count decides whether SetTitleToCamp clears the table.
    /// </summary>
    private List<TrainingCampKickerCell> Cells = new List<TrainingCampKickerCell>();
    private List<Kicker> participatingKickers = new List<Kicker>();
    public UnityEngine.ParticleSystem BarEndParticles;
    [SerializeField]
    TableSortingHelperKickers SortingHelper;

    /// <summary>
    /// Holds spawn coroutines queued by DisplayMatchTrainingTable, which ShowAnimations runs one
    /// after another. The other display paths leave it empty.
    /// </summary>
    Queue<IEnumerator> CellAnimations = new Queue<IEnumerator>();

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        this.StartCoroutine<int>(DisplayTrainingCampTable());

    }
    public void InitializeInboxGUI(Inbox.TrainingCampResultContainer data)
    {
        // The inbox view hides the back button.
        BtnBack.gameObject.SetActive(false);
        this.StartCoroutine<int>(DisplayTrainingCampTableFromInboxData(data));

    }

    /// <summary>
    /// Subscribes to the sorting helper once, when the component starts.
    /// </summary>
    private void Start()
    {
        Setup();
    }
    /// <summary>
    /// Logs a message, then clears the table cells if rows were spawned before, so a redisplay
    /// starts from an empty table.
    /// </summary>
    private void SetTitleToCamp()
    {

        Debug.Log("Display Trainingcamp Table");
        if (Cells.Count > 0)
        {
            Table.ClearTableCells();
        }
    }
    /// <summary>
    /// Hands the shown kickers to the sorting helper and resizes the scroll table. The queue runner
    /// starts only when at least one kicker was added.
    /// </summary>
    private void ScaleTableAndShowAnimations(int manualIndex)
    {SortingHelper.SetRawKickerList(participatingKickers);
        Table.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical);

        if (manualIndex > 0)
        {
            StartCoroutine(ShowAnimations());
        }
    }
    /// <summary>
    /// Builds rows from stored inbox entries. Each entry's KickerID indexes the global kicker data,
    /// and the entry supplies both the start and end values.
    /// </summary>
    public IEnumerator DisplayTrainingCampTableFromInboxData(Inbox.TrainingCampResultContainer data)
    {
        SetTitleToCamp();

        BtnBack.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });

        int manualIndex = 0;
        for (int i = 0; i < data.GetEntryCount(); i++)
        {
            Kicker kicker = GameManager.Instance.Data.Kickers[data.GetEntry(i).KickerID];
            participatingKickers.Add(kicker);
            // Waits for each row's spawn coroutine, so rows appear in entry order; the bar
            // animations started inside keep running in parallel.
            yield return this.StartCoroutine<int>(SpawnKickerCell(kicker, data.GetEntry(i).StartValues, data.GetEntry(i).EndValues, manualIndex)).coroutine;
            manualIndex++;
        }

        ScaleTableAndShowAnimations(manualIndex);


    }
    public IEnumerator DisplayTrainingCampTable()
    {
        SetTitleToCamp();

        BtnBack.onClick.AddListener(() =>
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
        });



        // Only kickers with an entry in TempTrainingData are listed. The stored entry gives their
        // start values and their current stats give the end values.
        var allKickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        int manualIndex = 0;
        for (int i = 0; i < allKickers.Count; i++)
        {
            if (GameManager.Instance.TrainingMgr2.TempTrainingData.ContainsKey(allKickers[i].ID)){
                var startValues = GameManager.Instance.TrainingMgr2.TempTrainingData[allKickers[i].ID];
                var newData = new Inbox.CampResultData.KickerTrainingData(allKickers[i].Strength, allKickers[i].Motivation, allKickers[i].Training, allKickers[i].Freshness, allKickers[i].Stamina);
                // Added before the row is spawned so that index manualIndex in
                // participatingKickers is this kicker, as SetupKickerSpecSheetButton uses that
                // list and index.
                participatingKickers.Add(allKickers[i]);
                yield return this.StartCoroutine<int>(SpawnKickerCell(allKickers[i], startValues, newData, manualIndex)).coroutine;
                manualIndex++;
            }
        }

        ScaleTableAndShowAnimations(manualIndex);


    }

    /// <summary>
    /// Selects kickers the same way as DisplayTrainingCampTable but only enqueues their spawn
    /// coroutines without starting them. ShowAnimations then runs the queue.
    /// </summary>
    public void DisplayMatchTrainingTable()
    {

        var allKickers = GameManager.Instance.GetClubOfCurrentUser().Kickers;
        int manualIndex = 0;
        for (int i = 0; i < allKickers.Count; i++)
        {
            if (GameManager.Instance.TrainingMgr2.TempTrainingData.ContainsKey(allKickers[i].ID))
            {
                var startValues = GameManager.Instance.TrainingMgr2.TempTrainingData[allKickers[i].ID];
                var newData = new Inbox.CampResultData.KickerTrainingData(allKickers[i].Strength, allKickers[i].Motivation, allKickers[i].Training, allKickers[i].Freshness, allKickers[i].Stamina);
                participatingKickers.Add(allKickers[i]);

                CellAnimations.Enqueue(SpawnKickerCell(allKickers[i], startValues, newData, manualIndex));


                manualIndex++;
            }
        }
        // No queued row exists yet at this point, so ShowAnimations scales the table again after
        // the queue is drained.
        ScaleTableAndShowAnimations(manualIndex);


    }
    public IEnumerator ShowAnimations()
    {
        while (CellAnimations.Count > 0)
        {
            // Yielding an IEnumerator runs it as a nested coroutine, so each row spawns only after
            // the previous one finishes.
            yield return CellAnimations.Dequeue();
        }
        Table.ScaleScrollTable(null, 0f, RectTransform.Axis.Vertical);
    }
    /// <summary>
    /// Fills the static columns of one new row, then starts independent coroutines that animate
    /// strength and the four bars from oldData to newData. Index chooses the row shading and the
    /// spec-sheet entry.
    /// </summary>
    public IEnumerator SpawnKickerCell(Kicker kicker, Inbox.CampResultData.KickerTrainingData oldData, Inbox.CampResultData.KickerTrainingData newData, int Index)
    {

        var kickerCell = GUIUtilities.SpawnGUI(KickerCell, true, TableRect).GetComponent<TrainingCampKickerCell>();



        kickerCell.Position.SetText(
            kicker.newPosition.ToString());
        kickerCell.Position.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));

        kickerCell.Age.SetText(
            kicker.Age.ToString());
        kickerCell.Name.SetText(
            kicker.GetFullFormattedName());

        kickerCell.ListIndex = Index;
        // Even rows get a gray background, giving alternating stripes.
        if (Index % 2 == 0)
        {
            kickerCell.GetComponent<Image>().color = GameDesignData.Colors.GuiBase.Gray;
        }

        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(participatingKickers, Index, kickerCell.GetComponent<Button>());
        // The hundred system shows whole numbers; the other path shows one decimal on a 0–13
        // scale.
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == CoreSystem.StrengthSystems.hundred)
        {
                int strengthDifference = newData.Strength - oldData.Strength;

                var strengthDisplayData = UpdateDisplayDataTraining(oldData.Strength, newData.Strength, strengthDifference);
                int adjustedNewValue = 0;
                if (strengthDifference > 0)
                {
                    // Both branches give the old strength, because DifferenceValue is the absolute
                    // change. For old 60 and new 63 this gives 63 − 3 = 60; for old 63 and new 60
                    // the else branch gives 60 + 3 = 63; with no change it yields the new value,
                    // which equals the old.
                    adjustedNewValue = newData.Strength - strengthDisplayData.DifferenceValue;
                }
                else
                {
                    adjustedNewValue = newData.Strength + strengthDisplayData.DifferenceValue;
                }

                kickerCell.Strength.SetText(
                StrengthSystemExtension.GetDisplayValue((float)adjustedNewValue));
                this.StartCoroutine<int>(AnimateNumber(adjustedNewValue, newData.Strength, kickerCell.Strength, strengthDisplayData));
        }
        else
        {

                float strengthDifferenceAdvanced = newData.Strength - oldData.Strength;

                var strengthDisplayDataAdvanced = UpdateDisplayDataTraining(oldData.Strength, newData.Strength, strengthDifferenceAdvanced);
                float adjustedNewValueAdvanced = 0;
                // DifferenceValueFloat holds the signed change, so subtracting it gives the old
                // strength. When the change is zero, the else branch adds DifferenceValue, which
                // is also zero.
                if (strengthDisplayDataAdvanced.DifferenceValueFloat != 0)
                {
                    adjustedNewValueAdvanced = newData.Strength - strengthDisplayDataAdvanced.DifferenceValueFloat;
                }
                else
                {
                    adjustedNewValueAdvanced = newData.Strength + strengthDisplayDataAdvanced.DifferenceValue;
                }

                kickerCell.Strength.SetText(
                (adjustedNewValueAdvanced).ToString("0.0"));
                // Animates between values remapped from 0–100 to 0–13, e.g. 65 to 70 becomes 8.45
                // to 9.1. The first animation frame replaces the text set just above.
                this.StartCoroutine<float>(AnimateNumber(adjustedNewValueAdvanced.RemapRange(0f, 100f, 0f, 13f), MathExtension.RemapRange(newData.Strength, 0f, 100f, 0f, 13f), kickerCell.Strength, strengthDisplayDataAdvanced));
        }

        kickerCell.Morale.SetBackgroundFillBar(oldData.Motivation);
        var moraleDisplayData = UpdateDisplayData(oldData.Motivation, newData.Motivation);

        // Each strength point gained adds 100 to the training value, so the bar counts total
        // progress. E.g. old training 80, strength +1 and new training 30 give 130, a difference
        // of 50.
        var newTraining = newData.Training + ((newData.Strength - oldData.Strength) * 100);
        var trainingDifference = newTraining - oldData.Training;



        kickerCell.Training.SetBackgroundFillBar(oldData.Training);

        var trainingDisplayData = UpdateDisplayDataTraining(oldData.Training, newTraining, trainingDifference);

        kickerCell.Freshness.SetBackgroundFillBar(oldData.Freshness);
        var freshnessDisplayData = UpdateDisplayData(oldData.Freshness, newData.Freshness);

        kickerCell.Endurance.SetBackgroundFillBar(oldData.Endurance);
        var staminaDisplayData = UpdateDisplayData(oldData.Endurance, newData.Endurance);
        
        this.StartCoroutine<int>(AnimateBar(oldData.Motivation, newData.Motivation, kickerCell.Morale, moraleDisplayData, kickerCell.BarEndMarker, kickerCell.MoraleGlow, false));
        // Only the training bar passes experience true, so it wraps at 100 and counts how often it
        // crosses 100.
        this.StartCoroutine<int>(AnimateBar(oldData.Training, newTraining, kickerCell.Training, trainingDisplayData, kickerCell.BarEndMarker, kickerCell.TrainingGlow, true));
        this.StartCoroutine<int>(AnimateBar(oldData.Freshness, newData.Freshness, kickerCell.Freshness, freshnessDisplayData, kickerCell.BarEndMarker, kickerCell.FreshnessGlow, false));
        this.StartCoroutine<int>(AnimateBar(oldData.Endurance, newData.Endurance, kickerCell.Endurance, staminaDisplayData, kickerCell.BarEndMarker, kickerCell.StaminaGlow, false));

        Cells.Add(kickerCell);
        yield return null;
    }


    /// <summary>
    /// The third argument only forces a plus sign and green when it is positive. The returned
    /// difference is the absolute value.
    /// </summary>
    TCDisplayData UpdateDisplayDataTraining(int oldValue, int newValue, int strength)
    {
        var diffValue = newValue - oldValue;

        string symbol = "";
        Color color = Color.blue;
        if (diffValue >= 0 || strength > 0)
        {
            symbol = "+";
            color = Color.green;
        }
        else
        {
            symbol = "-";
            color = Color.red;
        }

        return new TCDisplayData(color, symbol, Mathf.Abs(diffValue));
    }
    /// <summary>
    /// Keeps the signed difference in DifferenceValueFloat, and AnimateNumber(float) shows it only
    /// when it is positive.
    /// </summary>
    TCDisplayData UpdateDisplayDataTraining(float oldValue, float newValue, float strength)
    {
        var diffValue = newValue - oldValue;

        string symbol = "";
        Color color = Color.blue;

        if (diffValue >= 0 || strength > 0)
        {
            symbol = "+";
            color = Color.green;
        }
        else
        {
            symbol = "-";
            color = Color.red;
        }

        return new TCDisplayData(color, symbol, diffValue);
    }
    /// <summary>
    /// Gives a plus sign and green for no change or a rise, and a minus sign and red for a fall;
    /// e.g. 70 to 64 gives "-" with 6.
    /// </summary>
    TCDisplayData UpdateDisplayData(int oldValue, int newValue)
    {
        var diffValue = newValue - oldValue;

        string symbol = "";
        Color color = Color.blue;
        if (diffValue >= 0)
        {
            symbol = "+";
            color = Color.green;
        }
        else
        {
            symbol = "-";
            color = Color.red;
        }

        return new TCDisplayData(color, symbol, Mathf.Abs(diffValue));
    }

    /// <summary>
    /// Eases the bar from oldValue to newValue over BarTimer seconds, with the colored change
    /// suffix shown when the difference is above zero.
    /// </summary>
    IEnumerator AnimateBar(int oldValue, int newValue, CellComponentFillBar Bar, TCDisplayData Data,GameObject barEndMarker,CanvasGroup glow, bool experience)
    {
        float lerpTime = BarTimer;
        float currentLerpTime = 0f;
        int overflowCounter = 0;
        int overflowint;

        if (Data.DifferenceValue > 0)
        {
            Bar.SetAdditionalTextValue("<#" + ColorUtility.ToHtmlStringRGB(Data.Textcolor) + ">" + Data.Symbol + Data.DifferenceValue + "</color>");
        }
        while (currentLerpTime < lerpTime)
        {
            currentLerpTime += Time.deltaTime;
            if (currentLerpTime > lerpTime)
            {
                currentLerpTime = lerpTime;
            }

            float unitInterval = currentLerpTime / lerpTime;
            // Smootherstep easing, 6t⁵ − 15t⁴ + 10t³, which starts and ends at zero speed.
            unitInterval = unitInterval * unitInterval * unitInterval * (unitInterval * (6f * unitInterval - 15f) + 10f);
            float simpleLerp = Mathf.Lerp(oldValue, newValue, unitInterval);
            // Counts the full hundreds passed so far. Each time this count exceeds
            // overflowCounter, a particle spawns at the bar's full end; e.g. 80 to 130 crosses
            // once.
            overflowint = (int)(simpleLerp * 0.01f);
            float lerp = simpleLerp;

            // Experience bars show only the remainder, so 130 displays as 30 and fills 30 %.
            if (experience) { lerp = simpleLerp % 100; }
            float lerpToFloat = lerp * 0.01f;
            if(overflowint> overflowCounter)
            {
                overflowCounter++;
                SpawnBarParticle(Bar.ForegroundFillBar, 100);
            }


            Bar.SetForegroundFillBar(lerpToFloat);
            Bar.SetTextValue((int)lerp);

            yield return new WaitForEndOfFrame();
        }
        // When the fill ends at exactly 1, one more particle is placed at newValue.
        if(Bar.ForegroundFillBar.fillAmount== 1)
        {
            SpawnBarParticle(Bar.ForegroundFillBar, newValue);

        }

            yield return null;
    }

    /// <summary>
    /// Places a particle on the bar's parent at newValue percent of its width. Values above 100
    /// keep only the remainder, so 250 is placed at 50, while exactly 100 stays at the full end.
    /// </summary>
    private void SpawnBarParticle(Image bar, int newValue)
    {
        if (newValue > 100)
        {
            int _overflow = (int)Mathf.Floor(newValue / 100);
            newValue -= (_overflow * 100);
        }

        var barRect = bar.transform.parent.GetComponent<RectTransform>();
        // With a width of 200 and a value of 75, the local x is −100 + 150 = 50; subtracting the
        // half width moves the origin to the left edge when the pivot is centered.
        var barOuterwidth = barRect.sizeDelta.x / 100f * newValue;
        var zeroPoint = barRect.sizeDelta.x / 2;
        var instantiatedParticle = GameObject.Instantiate(BarEndParticles, barRect);
        instantiatedParticle.GetComponent<RectTransform>().localPosition = new Vector3(-zeroPoint+barOuterwidth, 0, 0);
    }
    /// <summary>
    /// Counts from oldValue to newValue over BarTimer, using MathExtension.GetUnitInterval as the
    /// blend factor. Each frame's value is rounded, and the change suffix is appended when
    /// DifferenceValue is above zero.
    /// </summary>
    IEnumerator AnimateNumber(int oldValue, int newValue, CellComponentText Value, TCDisplayData Data)
    {
        float timer = 0f;
        while (timer < BarTimer)
        {
            timer += Time.deltaTime;       //Start or update your timer at the begining of the while loop
            var lerp = Mathf.Lerp(oldValue, newValue, MathExtension.GetUnitInterval(timer, BarTimer)); //Do a normal Mathf.Lerp by using your timer

            Value.SetText(
            (Mathf.RoundToInt(lerp)).ToString()); //Asign whatever UI element you want this lerped value to affect,)

            if (Data.DifferenceValue > 0)
            {
                Value.AddText("<#" + ColorUtility.ToHtmlStringRGB(Data.Textcolor) + "> " + Data.Symbol + Data.DifferenceValue + "</color>");
            }
            yield return new WaitForEndOfFrame();   //Just yield til the next frame within  the while loop
        }

    }


    IEnumerator AnimateNumber(float oldValue, float newValue, CellComponentText Value, TCDisplayData Data)
    {
        float timer = 0f;
        while (timer < BarTimer)
        {
            timer += Time.deltaTime;       //Start or update your timer at the begining of the while loop
            var lerp = Mathf.Lerp(oldValue, newValue, MathExtension.GetUnitInterval(timer, BarTimer)); //Do a normal Mathf.Lerp by using your timer

            Value.SetText(lerp.ToString("0.0"));

            // Only positive float changes get a suffix, so a fall leaves the number plain.
            if (Data.DifferenceValueFloat > 0)
            {
                Value.AddText("<#" + ColorUtility.ToHtmlStringRGB(Data.Textcolor) + "> " + Data.Symbol + Data.DifferenceValueFloat + "</color>");
            }
            yield return new WaitForEndOfFrame();   //Just yield til the next frame within  the while loop
        }

    }

    /// <summary>
    /// Builds a static row for the sortable view with the kicker's current values and no animation.
    /// The spec-sheet button is indexed into SortedKickerList.
    /// </summary>
    protected override void SpawnRow(Kicker kicker, int index)
    {
        var kickerCell = GUIUtilities.SpawnGUI(KickerCell, true, TableRect).GetComponent<TrainingCampKickerCell>();


        kickerCell.Position.SetText(
            kicker.newPosition.ToString());
        kickerCell.Position.SetBackGroundColor(GUIUtilities.GetColorPositionClusterSpecific(Kicker.GetCluster(kicker.newPosition)));




        kickerCell.Age.SetText(
            kicker.Age.ToString());
        kickerCell.Name.SetText(
            kicker.GetFullFormattedName());

        kickerCell.ListIndex = index;
        kickerCell.Strength.SetText(
        kicker.GetDisplayValue(CoreSystem.StrengthTypes.DefaultStrength));



        kickerCell.Morale.SetForegroundFillBar(kicker.Motivation);
        kickerCell.Morale.BarValue.SetText(kicker.Motivation.ToString(), true);

        kickerCell.Training.SetForegroundFillBar(kicker.Training);
        kickerCell.Training.BarValue.SetText(kicker.Training.ToString(), true);

        kickerCell.Freshness.SetForegroundFillBar(kicker.Freshness);
        kickerCell.Freshness.BarValue.SetText(kicker.Freshness.ToString(), true);

        kickerCell.Endurance.SetForegroundFillBar(kicker.Stamina);
        kickerCell.Endurance.BarValue.SetText(kicker.Stamina.ToString(), true);
        GUIManager.Instance.PopUpMgr.SetupKickerSpecSheetButton(SortedKickerList, index, kickerCell.GetComponent<Button>());
        if (index % 2 == 0)
        {
            kickerCell.GetComponent<Image>().color = GameDesignData.Colors.GuiBase.Gray;
        }
        Cells.Add(kickerCell);
    }

    /// <summary>
    /// Ignores club and only subscribes UpdateTable to ListUpdater, so every sorting change
    /// rebuilds the rows.
    /// </summary>
    protected override void Setup(Club club = null)
    {
        Debug.Log("SETUP");
        SortingHelper.ListUpdater += UpdateTable;
    }

    /// <summary>
    /// Clears the rows, fetches the sorted list, then spawns one row per kicker in sorted order.
    /// </summary>
    protected override void UpdateTable()
    {
        ClearRows();

        ManageBackgroundAssets();


        for (int i = 0; i < SortedKickerList.Count; i++)
        {
            SpawnRow(SortedKickerList[i], i);
        }
    }

    protected override void ManageBackgroundAssets()
    {
        SortedKickerList = SortingHelper.GetSortedKickerList();
    }

    /// <summary>
    /// Clears the cells and the Cells list, then rescales the now empty table.
    /// </summary>
    protected override void ClearRows()
    {
        Table.ClearTableCells();
        Cells.Clear();

        Table.ScaleScrollTable();
    }
}

/// <summary>
/// Carries the color, sign and change for a column's suffix. The int constructor sets
/// DifferenceValue and the float one sets DifferenceValueFloat, leaving the other zero, so readers
/// must check the field matching the constructor used.
/// </summary>
public struct TCDisplayData
{
    public Color Textcolor;
    public string Symbol;

    public int DifferenceValue;
    public float DifferenceValueFloat;
    public TCDisplayData(Color col, string s, int val)
    {
        Textcolor = col;
        Symbol = s;
        DifferenceValue = val;
        DifferenceValueFloat = 0;
    }

    public TCDisplayData(Color col, string s, float val)
    {
        Textcolor = col;
        Symbol = s;
        DifferenceValue = 0;
        DifferenceValueFloat = val;
    }
}
