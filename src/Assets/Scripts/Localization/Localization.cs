/*
 * Stores one language's texts as key-value pairs and answers lookups by key. Entries are added one
 * at a time through addLocalizationEntry. The "alphabet" key is set aside there as an upper-cased
 * string rather than kept as a text entry. Lookups of unknown keys return a visible placeholder
 * instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Localization
{
    Dictionary<string, string> inGameText;
    string alphabet = string.Empty;

    [System.Serializable]
    public class LocalizationAux
    {
        [SerializeField]
        string key;
        [SerializeField]
        string value;

        public LocalizationAux()
        {
            key = string.Empty;
            value = string.Empty;
        }

        public void setKey(string keyParam) { key = keyParam; }
        public void setValue(string valueParam) { value = valueParam; }

        public string getKey() { return key; }
        public string getValue() { return value; }
    }

    public Localization ()
    {
        inGameText = new Dictionary<string, string>();
    }

    public void addLocalizationEntry(string key, string value)
    {
        if (key == "alphabet")
        {
            // Because the alphabet is not put in the dictionary, getLocalizationEntry("alphabet")
            // returns the missing-text placeholder.
            alphabet = value.ToUpperInvariant();
        }
        else
        {
            // Dictionary.Add throws if the same key is added twice.
            inGameText.Add(key, value);
        }
    }

    public string getLocalizationEntry(string key)
    {
        if (inGameText.ContainsKey(key))
        {
            return inGameText[key];
        }
        else
        {
            return ("MISSING TEXT: " + key);
        }
    }

    public List<string> getLocalizationAllKeys()
    {
        // Returns a new list, so changes to it do not affect the dictionary.
        return new List<string>(inGameText.Keys);
    }

    public string getAlphabet()
    {
        return alphabet;
    }
}
