/*
 * Holds VIP area feature costs, per-feature visitor bonuses, and seat step, seat cost and build
 * time values. The initializers only serve as defaults; values saved in the asset replace them.
 */
using UnityEngine;

public class InternalVIPData : ScriptableObject
{
    //COST
    public int VIPCateringCost               = 2000;
    public int VIPDisplaysCost               = 500;
    public int VIPServiceCost                = 1000;
    //VISITOR BONI
    public float VIPCateringBonus            = 0.2f;
    public float VIPDisplaysBonus            = 0.05f;
    public float VIPServiceBonus             = 0.1f;
    //SEAT-TIME
    public int VIPSeatStep                   = 10;
    public int VIPSeatCost                   = 10000;
    public int VIPBuildingTimeFixedDuration  = 30;
    public int VIPBuildingTimeDivisor        = 10;
}
