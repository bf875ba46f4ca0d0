/*
 * Unity component holding the designer-tuned merchandise numbers: storage limit, week counts per
 * batch order size, single purchase discounts, fan emergence factors and product icons. The
 * calculator reads these through GameDesignData.Merchandise. Serialized values set in the
 * Inspector override the initializers, so the numbers below are only defaults.
 */
using System.Collections.Generic;
using UnityEngine;
using Enums.Finances.Merch;

public class MerchandiseConfigs : MonoBehaviour
{
    public int GetBatchOrderWeekCount(BatchOrderType orderType)
    {
        switch (orderType)
        {
            case BatchOrderType.Small:
                return BatchOrder_Small_WeekCount;
            case BatchOrderType.Medium:
                return BatchOrder_Medium_WeekCount;
            case BatchOrderType.Large:
                return BatchOrder_Large_WeekCount;
            case BatchOrderType.VeryLarge:
                return BatchOrder_VeryLarge_WeekCount;
            default:
                // Any other order type falls back to 10 weeks, the same as the Small default.
                return 10;
        }
    }

    public Sprite GetProductIcon(Products product)
    {
        // MerchIcons is indexed by the enum value, so its order must follow Products; the check
        // only logs, and an out-of-range value still reaches the list indexer and throws.
        if ((int)product >= MerchIcons.Count)
            Debug.LogException(new System.NullReferenceException(product.ToString() + " is not contained in MerchIcons list! MerchIcons list should be the same length as enum count."));
        return MerchIcons[(int)product];
    }


    [Header("Storage")]
    public int MaxStorage = 10000000;

    [Header("Batch Order Week Counts")]
    [SerializeField]
    int BatchOrder_Small_WeekCount = 10;
    [SerializeField]
    int BatchOrder_Medium_WeekCount = 25;
    [SerializeField]
    int BatchOrder_Large_WeekCount = 50;
    [SerializeField]
    int BatchOrder_VeryLarge_WeekCount = 100;

    [Header("Batch Order Discounts")]
    public float Discount_Small_Min = 0.135f;
    public float Discount_Medium_Min = 0.18f;
    public float Discount_Large_Min = 0.225f;
    public float Discount_VeryLarge_Min = 0.27f;

    [Header("Single Purchase Discounts")]
    public float Discount_Single_VerySmall = -0.1f;
    public float Discount_Single_Small = 0.0f;
    public float Discount_Single_Medium = 0.1f;
    public float Discount_Single_Large = 0.2f;
    public float Discount_Single_VeryLarge = 0.3f;

    [Header("Fan Emergence Modifiers")]
    public float FanEmergence_Hordes = 1.3f;
    public float FanEmergence_VeryHigh = 1.2f;
    public float FanEmergence_High = 1.1f;
    public float FanEmergence_Average = 1f;
    public float FanEmergence_Humble = 0.9f;
    public float FanEmergence_Poor = 0.8f;
    public float FanEmergence_WhatFans = 0.7f;

    [Space]
    public List<Sprite> MerchIcons = new List<Sprite>();

}
