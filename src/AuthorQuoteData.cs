/*
 * Unity component holding German and English author quotes set in the inspector. On Awake it
 * passes both arrays to AuthorQuoteDataHolder, but only if the holder is not already initialized.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AuthorQuoteData : MonoBehaviour
{
    [SerializeField] private QuoteData[] authorQuotesDE;
    [SerializeField] private QuoteData[] authorQuotesEN;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        if (!AuthorQuoteDataHolder.Initialized)
        {
            AuthorQuoteDataHolder.Initialize(authorQuotesDE, authorQuotesEN);
        }
    }

    [Serializable]
    public struct QuoteData
    {
        public string author;
        public List<string> quotes;
    }
}
