/*
 * Holds one kicker trait: its TrainingEnums.KickerTraits pair, the NameLocaKey string, and whether
 * it is the good side of that pair, all set by the constructor.
 */
using Enums.Training;

public class KickerTraitObject
{
    public TrainingEnums.KickerTraits TraitID { get; private set; }
    public string NameLocaKey { get; private set; }
    public bool IsGoodTrait{ get; private set; }

    public KickerTraitObject(TrainingEnums.KickerTraits traitID, string nameLocaKey, bool isGoodTrait)
    {
        TraitID = traitID;
        NameLocaKey = nameLocaKey;
        IsGoodTrait = isGoodTrait;
    }
}
