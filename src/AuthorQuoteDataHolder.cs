/*
 * Picks author quotes at random per language, favouring quotes not shown for a while. Initialize
 * flattens the author/quote arrays into (author, quote) tuples with a weight array per language.
 * It then reads the current language and points the current arrays at that language's data.
 * GetNextAuthorQuoteTuple draws an index from the weights, drops the chosen weight to -1 and
 * raises all weights by one. Because the current arrays refer to the per-language arrays, weights
 * persist per language across OnLanguageChange.
 */
using System;
using System.Linq;
using UnityEngine;

public static class AuthorQuoteDataHolder
{
    public static bool Initialized { get; set; }
    public static LocalizationManager.Languages CurrentLanguage { get; set; }
    public static int CurrentDataIndex { get; set; }

    public static int[] currentProbabilitiesArray;
    public static int[] probabilitiesDE;
    public static int[] probabilitiesEN;
    public static Tuple<string, string>[] currentDataTuples;
    public static Tuple<string, string>[] dataTuplesDE;
    public static Tuple<string, string>[] dataTuplesEN;

    public static void Initialize(AuthorQuoteData.QuoteData[] authorQuotesDE, AuthorQuoteData.QuoteData[] authorQuotesEN)
    {
        // The data must exist before UpdateAssignments runs, otherwise the current arrays would be
        // set to null.
        SetupDatas(authorQuotesDE, authorQuotesEN);
        UpdateViewLanguage();
        UpdateAssignments();
        Initialized = true;
    }

    private static void UpdateViewLanguage()
    {
        CurrentLanguage = SettingsService.Localization.CurrentLanguage;
    }

    private static void SetupDatas(AuthorQuoteData.QuoteData[] authorQuotesDE, AuthorQuoteData.QuoteData[] authorQuotesEN)
    {
        // --- DE DATA
        int length = authorQuotesDE.SelectMany(x => x.quotes).Count();
        // Every quote starts with a weight equal to the quote count, e.g. 3 quotes give [3, 3, 3].
        probabilitiesDE = Enumerable.Repeat(length, length).ToArray();
        dataTuplesDE = new Tuple<string, string>[length];

        // index runs across all authors, so quotes are stored author by author in array order.
        int index = 0;
        for (int i = 0; i < authorQuotesDE.Length; i++)
        {
            for (int quoteIndex = 0; quoteIndex < authorQuotesDE[i].quotes.Count; quoteIndex++)
            {
                dataTuplesDE[index] = new Tuple<string, string>(authorQuotesDE[i].author, authorQuotesDE[i].quotes[quoteIndex]);
                index++;
            }
        }

        // --- EN DATA
        length = authorQuotesEN.SelectMany(x => x.quotes).Count();
        probabilitiesEN = Enumerable.Repeat(length, length).ToArray();
        dataTuplesEN = new Tuple<string, string>[length];

        index = 0;
        for (int i = 0; i < authorQuotesEN.Length; i++)
        {
            for (int quoteIndex = 0; quoteIndex < authorQuotesEN[i].quotes.Count; quoteIndex++)
            {
                dataTuplesEN[index] = new Tuple<string, string>(authorQuotesEN[i].author, authorQuotesEN[i].quotes[quoteIndex]);
                index++;
            }
        }
    }

    public static void OnLanguageChange(LocalizationManager.Languages toLanguage)
    {
        if (CurrentLanguage != toLanguage)
        {
            CurrentLanguage = toLanguage;
            UpdateAssignments();
            // Draws a fresh index in the new language, since the old one points into the other
            // language's array.
            UpdateCurrentDataIndex();
        }
    }

    private static void UpdateAssignments()
    {
        switch (CurrentLanguage)
        {
            case LocalizationManager.Languages.German:
                currentDataTuples = dataTuplesDE;
                currentProbabilitiesArray = probabilitiesDE;
                break;
            // Every language other than German uses the English data.
            default:
                currentDataTuples = dataTuplesEN;
                currentProbabilitiesArray = probabilitiesEN;
                break;
        }
    }

    public static void UpdateCurrentDataIndex()
    {
        // get random probabilty in which the random index should be taken from
        int randomProbability = UnityEngine.Random.Range(1, currentProbabilitiesArray.Max() + 1);

        // get all indices of the probability which are greater than or equal to the random probability
        int[] indices = GetAllProbabilityIndicesGreaterEquals(currentProbabilitiesArray, randomProbability);

        // select one of the indices randomly
        CurrentDataIndex = indices[UnityEngine.Random.Range(0, indices.Length)];
    }

    public static Tuple<string, string> GetNextAuthorQuoteTuple()
    {
        UpdateCurrentDataIndex();

        // Worked case with 3 quotes: picking 1 gives [3,-1,3], and raising gives [4,0,4]. On the
        // next call slot 1 is excluded; picking 0 gives [0,1,5]. After that, slot 2 is always
        // eligible and slot 1 only when the drawn value is 1.
        SetProbabilityForIndex(CurrentDataIndex, -1);
        RaiseProbabilities();

        return currentDataTuples[CurrentDataIndex];
    }

    // ---

    /// <summary>
    /// Returns indices of all probabilities that are greater than or equal to given value.
    /// Index are not returned if value is lower than the probability required to return it.
    /// </summary>
    private static int[] GetAllProbabilityIndicesGreaterEquals(int[] probabilities, int value)
    {
        // Maps non-matching positions to -1 and filters them out, keeping the matching indices in
        // ascending order.
        return probabilities.Select((probabiliy, index) => (probabiliy >= value) ? index : -1).Where(index => index != -1).ToArray();
    }

    private static void RaiseProbabilities()
    {
        for (int i = (currentProbabilitiesArray.Length-1); i >= 0 ; i--)
        {
            currentProbabilitiesArray[i]++;
        }
    }

    private static void SetProbabilityForIndex(int probabilityIndex, int probabilityValue)
    {
        currentProbabilitiesArray[probabilityIndex] = probabilityValue;
    }

    // ---

    public static void DebugPrint()
    {
        LOG.DefaultColor = LOG.COLOR.lime;

        LOG.PrintSingle($"dataTuplesDE.Length={dataTuplesDE.Length}", LOG.COLOR.green);
        for (int i = 0; i < dataTuplesDE.Length; i++)
        {
            LOG.PrintSingle($"[{i + 1}] (PROB={ probabilitiesDE[i]}) {dataTuplesDE[i].Item1} | {dataTuplesDE[i].Item2}");
        }

        LOG.PrintSingle($"dataTuplesEN.Length={dataTuplesEN.Length}", LOG.COLOR.green);
        for (int i = 0; i < dataTuplesEN.Length; i++)
        {
            LOG.PrintSingle($"[{i + 1}] (PROB={probabilitiesEN[i]}) {dataTuplesEN[i].Item1} | {dataTuplesEN[i].Item2}");
        }

        LOG.ResetColor();
    }
}
