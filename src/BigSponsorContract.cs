using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
/// <summary>
/// Big Sponsors have more extra attributes to fill as normal sponsor,
/// thats why they need an extra contract class to build different contract reveiw subpanels
/// contract itseld means all kind of endoperties like money etc and chekc if we need it or not (honestly i removed a lot)
/// </summary>
public class BigSponsorContract : SponsorContract
{
    public decimal LeagueMasteryBonus { get; set; }
    public decimal IntCupQualification { get; set; }
    public decimal NationalCupBonus { get; set; }
    public decimal InternationalCupBonus { get; set; }
    public decimal RelegationFine { get; set; }

    public BigSponsorContract() { }

    public BigSponsorContract(
        decimal basePay,
        int monthDuration,
        decimal leagueMastery,
        decimal intCupQualification,
        decimal natCupBonus,
        decimal intCupBonus,
        decimal relegationFine) : base(basePay, monthDuration)
    {
        this.LeagueMasteryBonus = leagueMastery;
        this.IntCupQualification = intCupQualification;
        this.NationalCupBonus = natCupBonus;
        this.InternationalCupBonus = intCupBonus;
        this.RelegationFine = relegationFine;
    }


    /// <summary>
    /// Return the full contract value with all bonuses already (excluding the relegation fine for a calculation in which no relegation is assumed)
    /// </summary>
    /// <returns>Contract value withour relegation fine</returns>
    public override decimal GetFullContractValue()
    {
        // Sums base pay and the four bonuses and leaves out the relegation fine. Example: base
        // 1000 and bonuses of 100, 200, 300 and 400 give 2000.
        return InternationalCupBonus + LeagueMasteryBonus + IntCupQualification + NationalCupBonus+BasePay;
    }


    /// <summary>
    /// This method saves all relevant propreties as an aggregated string.
    /// see <see cref="GetExtPropsToSaveAsString"/> for more details
    /// </summary>
    /// <returns>A Dictionary which contains the object as key and the propertiy value as value</returns>
    protected override Dictionary<object, object> FetchExtensionProperties()
    {
        Dictionary<object, object> saveDictionary = base.FetchExtensionProperties();
        // DeclaredOnly limits this to the five properties of this class. Base properties come from
        // the base call, and a name already present there would make Add throw.
        foreach (var prop in this.GetType().GetProperties(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public))
        {
            
            saveDictionary.Add(prop.Name, prop.GetValue(this));
        }

        return saveDictionary;
    }


    /// <summary>
    /// This method reads a string and reflects it into all extendes propreties thereafter, its already
    /// parsed by <see cref="Contract.LoadExtProperties(string)"/>
    /// The method itself is from here: https://stackoverflow.com/questions/8368375/parse-string-with-arbitrary-number-of-key-value-pairs
    /// Thanks.
    /// </summary>
    /// <param name="extensionData"></param>
    protected override void LoadExtensionProperties(string extensionData)
    {
        // Matches "(Name=Value)" pairs. The lazy groups stop the name at the first "=" and the
        // value at the first ")", so values cannot contain ")". Example:
        // "(RelegationFine=5000)(NationalCupBonus=100)".
        var pattern = @"\((?<name>.+?)=(?<value>.+?)\)";

        var parts = new Regex(pattern)
                        .Matches(extensionData)
                        .Cast<Match>();

        // ToDictionary throws if the same property name appears twice.
        var dictionary = parts.ToDictionary(m => m.Groups["name"].Value,
                                            m => m.Groups["value"].Value);

        Type type = this.GetType();
        foreach (var entry in dictionary)
        {
            System.Reflection.PropertyInfo prop = type.GetProperty(entry.Key);
            // Names that match no property are skipped silently.
            if (prop != null)
            {
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(prop.PropertyType);
                //https://stackoverflow.com/questions/37623252/convert-string-to-object-property-runtime
                if (prop.PropertyType == typeof(Decimal))
                {
                    // Decimal properties go through GetDecimalFromStringCutAfterComma instead of
                    // the type converter.
                    prop.SetValue(this, Contract.GetDecimalFromStringCutAfterComma(entry.Value), null);
                }
                else
                {
                    // Other types are parsed by their TypeDescriptor converter, which throws on
                    // text it cannot convert.
                    prop.SetValue(this, converter.ConvertFromString(entry.Value), null);
                }
            }

        }
    }

}
