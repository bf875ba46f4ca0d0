namespace StadiumSpace
{
    /// <summary>
    /// A part of the stadium grounds that is built up in stages and decays over time: buildings,
    /// interior facilities and the sectors with their seats, roofs and security.
    /// </summary>
    public interface IUpgradable
    {
        int CurrentStage { get; set; }
        int MaxStage { get; }
        bool IsUpgrading { get; set; }
        float Decay { get; }

        void CalculateDecay();
        void ResetDecay();
        decimal CalculateRenovationCost();
        int CalculateRenovationTime();
        decimal CalculateUpgradeCost();
        int CalculateUpgradeDuration();
    }
}
