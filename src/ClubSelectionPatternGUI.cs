/*
 * Declares the shared popup base for the club selection screens, plus JerseyHolder, which pairs a
 * home kit and an away kit.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class ClubSelectionPatternGUI : MonoBehaviour, IPopUp
{
    /// <summary>
    /// Popup manager for this popup; ClubJerseyDesign calls it to despawn itself when closed.
    /// </summary>
    public PopUpManager Manager { get; set; }

    public abstract void Init(NewGameData clubs);

    /// <summary>
    /// Optional setup hook; the default does nothing.
    /// </summary>
    public virtual void InitializeGUI()
    {

    }

    public abstract void Reset();

    public abstract Club GetInformation();

    public abstract void Clear();
}
public class JerseyHolder
{
    public JerseyUser HomeJersey;
    public JerseyUser AwayJersey;

    public JerseyHolder()
    {
        HomeJersey = new JerseyUser();
        AwayJersey = new JerseyUser();
    }
    public JerseyHolder(JerseyUser homeJersey, JerseyUser awayJersey)
    {
        HomeJersey = homeJersey;
        AwayJersey = awayJersey;
    }

    /// <summary>
    /// Builds new home and away kits and copies all five colour IDs and four patterns of each kit
    /// field by field, so assigning fields on this holder's kits leaves otherHolder's unchanged;
    /// otherHolder must not be null.
    /// </summary>
    public JerseyHolder(JerseyHolder otherHolder)
    {
        HomeJersey = new JerseyUser();
        AwayJersey = new JerseyUser();

        HomeJersey.BaseColorID = otherHolder.HomeJersey.BaseColorID;
        HomeJersey.JerseyColorID = otherHolder.HomeJersey.JerseyColorID;
        HomeJersey.ShortsColorID = otherHolder.HomeJersey.ShortsColorID;
        HomeJersey.SocksColorID = otherHolder.HomeJersey.SocksColorID;
        HomeJersey.ShoesColorID = otherHolder.HomeJersey.ShoesColorID;

        HomeJersey.JerseyPattern = otherHolder.HomeJersey.JerseyPattern;
        HomeJersey.ShortsPattern = otherHolder.HomeJersey.ShortsPattern;
        HomeJersey.SocksPattern = otherHolder.HomeJersey.SocksPattern;
        HomeJersey.ShoesPattern = otherHolder.HomeJersey.ShoesPattern;

        AwayJersey.BaseColorID = otherHolder.AwayJersey.BaseColorID;
        AwayJersey.JerseyColorID = otherHolder.AwayJersey.JerseyColorID;
        AwayJersey.ShortsColorID = otherHolder.AwayJersey.ShortsColorID;
        AwayJersey.SocksColorID = otherHolder.AwayJersey.SocksColorID;
        AwayJersey.ShoesColorID = otherHolder.AwayJersey.ShoesColorID;

        AwayJersey.JerseyPattern = otherHolder.AwayJersey.JerseyPattern;
        AwayJersey.ShortsPattern = otherHolder.AwayJersey.ShortsPattern;
        AwayJersey.SocksPattern = otherHolder.AwayJersey.SocksPattern;
        AwayJersey.ShoesPattern = otherHolder.AwayJersey.ShoesPattern;
    }
}
