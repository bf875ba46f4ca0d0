/*
 * Stores how many perimeter ad slots a perimeter sponsor holds and carries that number through the
 * save data's extension string. FetchExtensionProperties supplies name/value pairs that
 * Sponsor.Save joins as "(name=value)" entries, and LoadExtensionProperties parses those entries
 * back and sets the matching properties by reflection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

public class PerimeterSponsor : Sponsor
{
    public int PerimeterCount { get; set; }

    public PerimeterSponsor() { }

    public PerimeterSponsor(SponsorTemplate template, SponsorContract contract, int perimeterCount)
        : base(template, contract)
    {
        Sponsortype = SponsorType.Perimeter;
        PerimeterCount = perimeterCount;
    }

    protected override Dictionary<object, object> FetchExtensionProperties()
    {
        var DictionaryToSave = base.FetchExtensionProperties();

        // DeclaredOnly limits the list to public instance properties declared on this exact
        // runtime type, so only PerimeterCount is saved and none of the base Sponsor properties.
        var PropertyList = GetType().GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);

        // add each property to dictionary
        foreach (var prop in PropertyList)
            DictionaryToSave.Add(prop.Name, prop.GetValue(this));

        return DictionaryToSave;
    }

    protected override void LoadExtensionProperties(string extensionData)
    {
        // Lazy groups stop at the first '=' and the first ')', so ",(PerimeterCount=5)" gives the
        // pair PerimeterCount and "5", and the leading comma is ignored; a repeated name makes
        // ToDictionary throw.
        var matches = new Regex("\\((?<name>.+?)=(?<value>.+?)\\)").Matches(extensionData).Cast<Match>();
        var DictionaryToLoad = matches.ToDictionary(m => m.Groups["name"].Value, m => m.Groups["value"].Value);

        var type = this.GetType();
        foreach (var pair in DictionaryToLoad)
        {
            var prop = type.GetProperty(pair.Key);
            if (prop != null)
            {
                // The type converter turns the stored text back into the property's type, e.g. "5"
                // into the int 5; names with no public property are skipped.
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(prop.PropertyType);
                var value = converter.ConvertFromString(pair.Value);

                prop.SetValue(this, value, null);
            }
        }
    }
}
