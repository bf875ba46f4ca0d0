/*
 * Serializable data record for a merchandise item: type, quality, price and quantity ranges, a
 * picture and a base price.
 */
using UnityEngine;

[System.Serializable]
public class Product
{
    public string name = "";
    public Texture2D picture;
    public float BasePrice;
    public int MinPrice;
    public int MaxPrice;
    public int MinQuantity;
    public int MaxQuantity;

    /// <summary>
    /// A field of this type defaults to 0, which is Unknown.
    /// </summary>
    public enum ProductQuality
    {
        Unknown = 0,
        Reasonable = 1,
        Good = 2,
        VeryGood = 3,
        Amazing = 4
    }
    public ProductQuality quality;

    public enum ProductType
    {
        unknown = 0,
        jersey = 1,
        scarf = 2,
        poster = 3,
        autographs = 4,
        towel = 5,
        cup = 6,
        pen = 7
    }
    public ProductType ProdType;

    /// <summary>
    /// Sets only the type, the quality and the min/max ranges. The name keeps its empty default,
    /// and picture and BasePrice keep their defaults until assigned.
    /// </summary>
    public Product(ProductType newType, ProductQuality newQuality, int newMinPrice, int newMaxPrice, int newMinQuantity,
                   int newMaxQuantity)
    {
        ProdType = newType;
        quality = newQuality;
        MinPrice = newMinPrice;
        MaxPrice = newMaxPrice;
        MinQuantity = newMinQuantity;
        MaxQuantity = newMaxQuantity;
    }
}
