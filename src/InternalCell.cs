/*
 * Drives one UI row for the stadium interior picked by Type. It keeps a selected quality stage,
 * clamps it to the interior's range, and redraws the row whenever Quality is set or RestoreData
 * copies a stage in. Each redraw sets the buttons first and then the text. Which controls are
 * managed depends on whether InteriorComponent is assigned. Cost, duration and status come from
 * that component and from the stadium upgrader reached through GameManager.Instance.
 */
using StadiumSpace;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using static StadiumSpace.StadiumUpgrader;
using static StadiumSpace.Stadium;
using Newtonsoft.Json.Linq;

public class InternalCell : MonoBehaviour
{
    //*****************************************************************************
    //                  STADIUM INTERIORS & COMPONENT ASSOCIATION
    //*****************************************************************************
    public InteriorID Type;
    /// <summary>
    /// When null, the row counts as unbuilt: the quality arrows are shown or hidden by range, the
    /// toggle is hidden, Status reads "Not Built", and cost and duration return -999.
    /// </summary>
    private Interior InteriorComponent;

    //*****************************************************************************
    //                  ELEMENTS CONTROLS
    //*****************************************************************************
    //Component of the prefab - Buttons
    public Button BtnPreviousQuality;
    public Button BtnNextQuality;
    public Toggle TglStatus;

    //Component of the gameobject - Text
    public TextMeshProUGUI TxtQualitySetting;
    public TextMeshProUGUI TxtStatusSetting;
    public TextMeshProUGUI TxtCost;
    public TextMeshProUGUI TxtEffects;
    public TextMeshProUGUI TxtBuildDuration;

    //*****************************************************************************
    //                      BACK END ADAPTATION
    //*****************************************************************************
    public virtual string UpgradeName { get => ""; }
    /// <summary>
    /// Returns 0 when the stored stage equals the selected quality, or when the upgrader reports an
    /// upgrade for Type; otherwise it returns -999. For example, stage 2 with quality 2 gives 0,
    /// and stage 1 with quality 2 and no upgrade gives -999.
    /// </summary>
    public virtual int UpgradeCost { 
        get
        {
            if (InteriorComponent != null)
            {
                if (InteriorComponent.CurrentStage == this.quality)
                {
                    this.isRenovating();
                    return 0;
                }

                if(this.isUpgrading())
                {
                    return 0;
                }

                return -999;
            }
            else
            {
                return -999;
            }
        }
    }
    public virtual string Status
    {
        get
        {
            // Stage 0 is shown the same way as a missing component. Stage 3 gives "Built. Stage
            // 3".
            if (InteriorComponent == null || InteriorComponent.CurrentStage == 0)
            { 
                return "Not Built";
            }
            else
            {
                return "Built. Stage " + InteriorComponent.CurrentStage.ToString();
            }
        }
    }

    //Flag Handler
    private bool isRenovatingOrUpgrading()
    {
        // Both upgrader queries go through the GameManager singleton, so its StadiumMgr must exist
        // before any of these flag helpers run.
        if (GameManager.Instance.StadiumMgr.stadiumUpgrader.isUpgrading(this.Type) || 
            GameManager.Instance.StadiumMgr.stadiumUpgrader.isRenovating(this.Type))
        {
            return true;
        }
        return false;
    }
    private bool isRenovating()
    {
        return GameManager.Instance.StadiumMgr.stadiumUpgrader.isRenovating(this.Type);
    }
    private bool isUpgrading()
    {
        return GameManager.Instance.StadiumMgr.stadiumUpgrader.isUpgrading(this.Type);
    }
    public virtual int Duration
    {
        get
        {
            // Gives 0 only when the stored stage matches quality and no renovation is reported. A
            // mismatched stage, an active renovation or a missing component gives -999.
            if (InteriorComponent == null)
            {
                return -999;
            }
            else
            {
                if (InteriorComponent.CurrentStage != this.quality)
                {
                    this.isUpgrading();
                    return -999;
                }

                if (this.isRenovating())
                {
                    return -999;
                }
                return 0;
            }
        }
    }
    public string DurationText
    {
        get
        {
            return "";
        }
    }
    private string BonusText
    {
        get
        {
            return "-";
        }
    }

    //*****************************************************************************
    //                      FRONT END ADAPTATION
    //*****************************************************************************
    private int maxQuality { get => new Interior(0, Type).MaxStage; }

    protected int quality;
    public int Quality 
    {
        get
        {
            return this.quality;
        }
        set
        {
            // Clamps into the range 0 to maxQuality and then redraws. With a MaxStage of 4,
            // setting 7 stores 4 and setting -1 stores 0. maxQuality builds a new stage-0 Interior
            // on every read to get MaxStage.
            this.quality = value;
            if(this.quality < 0)
            {
                this.quality = 0;
            }
            else if(this.quality > maxQuality)
            {
                this.quality = maxQuality;
            }

            UpdateDisplay();
        }
    }

    public void UpdateDisplay()
    {
        UpdateButtons();
        UpdateText();
    }

    private void UpdateButtons()
    {
        CheckRenovateButtons();
        CheckQualityButtons();
    }

    private void CheckQualityButtons()
    {
        CheckQualityUpButton();
        CheckQualityDownButton();
    }

    private void CheckRenovateButtons()
    {
        CheckRenovateUpButton();
        CheckRenovateDownButton();
    }

    /// <summary>
    /// Acts only when there is no component. With a component, the arrow's active state is left as
    /// it was.
    /// </summary>
    private void CheckQualityUpButton()
    {
        if (this.InteriorComponent == null)
        {
            if (quality < maxQuality)
            {
                BtnNextQuality.gameObject.SetActive(true);
            }
            else
            {
                BtnNextQuality.gameObject.SetActive(false);
            }
        }
    }

    private void CheckQualityDownButton()
    {
        if (this.InteriorComponent == null)
        {
            if (quality > 0)
            {
                BtnPreviousQuality.gameObject.SetActive(true);
            }
            else
            {
                BtnPreviousQuality.gameObject.SetActive(false);
            }
        }
    }

    private void CheckRenovateUpButton()
    {
        if (this.InteriorComponent != null)
        {            
            // A toggle that is on is switched off once Decay equals exactly 100. Nothing here
            // switches it back on.
            if (TglStatus.isOn && this.InteriorComponent.Decay == 100)
            {
                TglStatus.isOn = false;
            }
        }
        else
        {
            // Hiding the toggle is the only step taken for an unbuilt row.
            TglStatus.gameObject.SetActive(false);
        }
    }

    private void CheckRenovateDownButton()
    {
    }

    /// <summary>
    /// Restore the back end value to front end
    /// </summary>
    /// <param name="newInteriorComponent"></param>
    public virtual void RestoreData(Interior newInteriorComponent)
    {
        // Writes the backing field directly, which skips the clamping in Quality. It copies only
        // the stage and does not assign InteriorComponent.
        this.quality = newInteriorComponent.CurrentStage;
        UpdateDisplay();
    }

    protected virtual void UpdateText()
    {
        TxtQualitySetting.text = UpgradeName;

        // Values of zero or below, including -999, leave the cost empty. A positive value gets a
        // euro sign, so 1500 shows as "1500€".
        if (UpgradeCost > 0)
        {
            TxtCost.text = UpgradeCost.ToString() + "€";
        }
        else
        {
            TxtCost.text = "";
        }

        // DurationText and BonusText are constants here, "" and "-", so these two labels never
        // change.
        TxtBuildDuration.text = DurationText;
        TxtEffects.text = BonusText;


        TxtStatusSetting.text = Status;
    }

    public void PlanRenovation()
    {
    }

    public void UnplanRenovation()
    {
    }

    /// <summary>
    /// Virtual and empty here, like PlanRenovation and UnplanRenovation, so calling it on a plain
    /// InternalCell does nothing.
    /// </summary>
    public virtual void Build()
    {
    }
}
