using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Storing the words of one language by category
/// File: Resources/<path>Dictionary_<language>.json = {"Info":[{"category":"animals","words":"CAT;DOG;HORSE"}, ...]}
/// </summary>
public class WordDictionaryController
{
	[System.Serializable]
	private class WordDictionaryEntry
	{
		public string category;
		public string words;
	}

	// Private
	private Dictionary<string, List<string>> wordsByCategory;

	public WordDictionaryController()
	{
		wordsByCategory = new Dictionary<string, List<string>>();
	}

	public void loadWordDictionaries(string path, string language)
	{
		wordsByCategory.Clear();

		TextAsset dictionaryFile = Resources.Load<TextAsset>(path + "Dictionary_" + language);
		if (dictionaryFile == null)
		{
			GameManager.instance.debugEvents("Word Dictionary: missing dictionary " + path + "Dictionary_" + language);
			return;
		}

		foreach (WordDictionaryEntry entry in JsonHelper.FromJson<WordDictionaryEntry>(dictionaryFile.text))
		{
			wordsByCategory[entry.category] = new List<string>(entry.words.Split(';'));
		}
	}

	//Words of the category no longer than maxLength (empty for an unknown category)
	public List<string> getWordsListByCategoryMaxLength(string category, int maxLength)
	{
		List<string> words = new List<string>();
		if (!wordsByCategory.ContainsKey(category))
			return words;

		foreach (string word in wordsByCategory[category])
		{
			if (word.Length <= maxLength)
				words.Add(word);
		}

		return words;
	}
}
