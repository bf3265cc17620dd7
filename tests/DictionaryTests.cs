using System.Linq;
using Xunit;

// The words a board is built from: a category's words no longer than the board allows.
public class DictionaryTests
{
    [Fact]
    public void wordsOfACategoryFitTheBoard()
    {
        WordDictionaryController dictionary = new WordDictionaryController();
        dictionary.loadWordDictionaries("Dictionaries/", "en");

        var words = dictionary.getWordsListByCategoryMaxLength("animals", 5);

        Assert.Contains("CAT", words);
        Assert.All(words, w => Assert.True(w.Length <= 5));
        Assert.DoesNotContain(dictionary.getWordsListByCategoryMaxLength("animals", 8), w => w.Length > 8);
        Assert.True(dictionary.getWordsListByCategoryMaxLength("animals", 8).Count > words.Count);
        Assert.Empty(dictionary.getWordsListByCategoryMaxLength("no such category", 8));
    }
}
