/*
 * Sets the start and end indexes of the discount, ticket price and VIP price sliders. PriceSteps
 * is the price table that the ticket slider index reads from.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Ticket Price Settings", menuName = "Anstoss/Tickets/TicketPriceSettings")]
public class TicketPriceSettings : ScriptableObject
{
    [Header("Discount Slider Start and End Index")]
    public int MinDiscountStep;
    public int MaxDiscountStep;
    [Header("DiscountStepSize * SliderIndex = DisplayValue")]
    public int DiscountStepSize;

    [Header("TicketPrice Slider Start and End Index")]
    public int MinTicketPriceStep;
    public int MaxTicketPriceStep;
    [Header("Vip Slider Start and End Index")]
    public int MinVipPriceStep;
    public int MaxVipPriceStep;
    [Header("PriceSteps[TicketPriceSliderIndex]")]
    public float[] PriceSteps;

    /// <summary>
    /// Returns the Decimal array versions of the Ticket Prices
    /// </summary>
    public decimal[] GetPriceSteps()
    {
        // Converts each float price to decimal in order, so result index i matches slider index i.
        // An empty PriceSteps gives an empty array.
        decimal[] returnValue = new decimal[PriceSteps.Length];
        for (int i = 0; i < PriceSteps.Length; i++)
        {
            returnValue[i] = (decimal)PriceSteps[i];
        }
        return returnValue;
    }
}
