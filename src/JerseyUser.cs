/*
 * Jersey record extended with a base colour and a pattern number for each kit item, all set
 * through the constructors.
 */
using System;

[Serializable]
public class JerseyUser : Jersey
{
    public int BaseColorID;
    public int JerseyPattern;
    public int ShortsPattern;
    public int SocksPattern;
    public int ShoesPattern;

    /// <summary>
    /// Jersey's parameterless constructor has already zeroed the colours, and the patterns keep
    /// int's default of 0.
    /// </summary>
    public JerseyUser()
    {
        JerseyColorID = 0;
        ShortsColorID = 0;
        SocksColorID = 0;
        BaseColorID = 0;
        ShoesColorID = 0;
    }

    /// <summary>
    /// details is stored as BaseColorID.
    /// </summary>
    public JerseyUser(int jersey, int shorts, int socks, int shoes, int details, int jerseyPattern, int shortsPattern,
        int socksPattern, int shoesPattern)
    {
        JerseyColorID = jersey;
        ShortsColorID = shorts;
        SocksColorID = socks;
        ShoesColorID = shoes;
        BaseColorID = details;
        JerseyPattern = jerseyPattern;
        ShortsPattern = shortsPattern;
        SocksPattern = socksPattern;
        ShoesPattern = shoesPattern;
    }

    /// <summary>
    /// With this overload, BaseColorID and all four patterns stay 0.
    /// </summary>
    public JerseyUser(int jersey, int shorts, int socks, int shoes)
    {
        JerseyColorID = jersey;
        ShortsColorID = shorts;
        SocksColorID = socks;
        ShoesColorID = shoes;
    }
}
