/*
 * Holds one level's settings as serializable fields and turns them into, and back from, a single
 * semicolon-separated record. setLevel parses a record field by field through the setters.
 * levelToString writes the same seventeen fields in the same order. saveLevelToPlayerPrefs stores
 * that record under a key built from the padded ID and adds the ID to a shared index string. The
 * getters feed the rest of the game, and CompareTo lets lists of levels be sorted by position.
 */
using System;
using UnityEngine;

[Serializable]
public class Level : IComparable<Level>
{
    [SerializeField]
    int levelID;
    
    [SerializeField]
    string typeBoard;

    [SerializeField]
    string directions;
    
    [SerializeField]
    int amountOfWords;
    
    [SerializeField]
    int amountOfHiddenWords;

    [SerializeField]
    int px;

    [SerializeField]
    int py;
    
    [SerializeField]
    int position;

    [SerializeField]
    int timeLimit;

    [SerializeField]
    int timeForRush;

    [SerializeField]
    int timeForGhost;

    [SerializeField]
    int timeForArcade;

    [SerializeField]
    int ratioOfHiddenLetters;

    [SerializeField]
    int ratioOfCrossingWords;

    [SerializeField]
    int ratioOfShapes;

    /// <summary>
    /// This and configOfDoubleLetters may contain their own semicolons, which levelToString swaps
    /// for underscores so the record still splits into seventeen pieces.
    /// </summary>
    [SerializeField]
    string configOfJumpingStaplers;

    [SerializeField]
    string configOfDoubleLetters;    

    /// <summary>
    /// getTypeBoard maps the stored board text onto these members by their lowercase names.
    /// </summary>
    public enum LevelType
    {
        normal = 00,
        shuffle = 01,
        rush = 02,
        ghost = 03,
        arcade = 04
    }

    public Level ()
    {
        levelID = 0;
        // "0" matches no case in getTypeBoard, so a freshly built level reads back as
        // LevelType.normal.
        typeBoard = "0";
        directions = "00000000";
        amountOfWords = 0;
        amountOfHiddenWords = 0;
        px = 0;
        py = 0;
        position = 0;
        timeLimit = 300;
        timeForRush = 30;
        timeForGhost = 0;
        timeForArcade = 0;
        ratioOfHiddenLetters = 0;
        ratioOfCrossingWords = 60;
        ratioOfShapes = 0;
        configOfJumpingStaplers = string.Empty;
        configOfDoubleLetters = string.Empty;
    }

    /// <summary>
    /// Copies field by field through the getters; the strings are immutable, so sharing their
    /// references between the two levels is harmless.
    /// </summary>
    public Level (Level levelParam)
    {
        levelID = levelParam.getLevelID();
        // Goes through the enum, so the copy stores an enum name: a source holding "0" or any
        // unknown text gets "normal", while "rush" stays "rush".
        typeBoard = levelParam.getTypeBoard().ToString();
        directions = levelParam.getDirections();
        amountOfWords = levelParam.getNumberOfWordsToFind();
        amountOfHiddenWords = levelParam.getNumberOfHiddenWordsToFind();
        px = levelParam.getPX();
        py = levelParam.getPY();
        position = levelParam.getPosition();
        timeLimit = levelParam.getTimeLimit();
        timeForRush = levelParam.getTimeForRush();
        timeForGhost = levelParam.getTimeForGhost();
        timeForArcade = levelParam.getTimeForArcade();
        ratioOfHiddenLetters = levelParam.getRatioOfHiddenLetters();
        ratioOfCrossingWords = levelParam.getRatioOfCrossingWords();
        ratioOfShapes = levelParam.getRatioOfShapes();
        configOfJumpingStaplers = levelParam.getConfigOfJumpingStaplers();
        configOfDoubleLetters = levelParam.getConfigOfDoubleLetters();
    }

    /// <summary>
    /// Expects the seventeen fields in the order levelToString writes them, at indices 0 to 16, for
    /// example a record starting "00042;rush;".
    /// </summary>
    public void setLevel (string levelData)
    {
        string[] levelValues = levelData.Split(';');
        // Only a record with too few fields is caught and reported. By then the setters before the
        // missing index have already run, so the level holds a mix of new and old values. A
        // non-numeric field makes int.Parse throw out of this method.
        try
        {
            // int.Parse accepts the zero-padded ID, so "00042" becomes 42.
            setLevelID(int.Parse(levelValues[0]));
            setTypeBoard(levelValues[1]);
            setDirections(levelValues[2]);
            setAmountOfWords(int.Parse(levelValues[3]));
            setAmountOfHiddenWords(int.Parse(levelValues[4]));
            setPX(int.Parse(levelValues[5]));
            setPY(int.Parse(levelValues[6]));
            setPosition(int.Parse(levelValues[7]));
            setTimeLimit(int.Parse(levelValues[8]));
            setTimeForRush(int.Parse(levelValues[9]));
            setTimeForGhost(int.Parse(levelValues[10]));
            setTimeForArcade(int.Parse(levelValues[11]));
            setRatioOfHiddenLetters(int.Parse(levelValues[12]));
            setRatioOfCrossingWords(int.Parse(levelValues[13]));
            setRatioOfShapes(int.Parse(levelValues[14]));
            // Turns the underscores written by levelToString back into semicolons, the reverse of
            // its Replace.
            setConfigOfJumpingStaplers(levelValues[15].Replace('_', ';'));
            setConfigOfDoubleLetters(levelValues[16].Replace('_', ';'));
        }
        catch (IndexOutOfRangeException)
        {
            GameManager.instance.debugEvents("Exception when writting new levels values from player prefs: Out of Index");
        }

    }

    /// <summary>
    /// Writes the record under "level_" plus the five-digit ID, so ID 42 is stored as
    /// "level_00042". It then keeps "levelList" as a semicolon-terminated list of padded IDs such
    /// as "00007;00042;".
    /// </summary>
    public void saveLevelToPlayerPrefs()
    {
        ZPlayerPrefs.SetString("level_"+ levelID.ToString("00000"), levelToString());

        if (ZPlayerPrefs.HasKey("levelList"))
        {
            // The substring test keeps an ID from being appended a second time when the same level
            // is saved again.
            if (!ZPlayerPrefs.GetString("levelList").Contains(levelID.ToString("00000")))
            {
                ZPlayerPrefs.SetString("levelList",
                    ZPlayerPrefs.GetString("levelList") + levelID.ToString("00000") + ";");
            }
        }
        else
        {
            // The first save starts the list with this ID alone.
            ZPlayerPrefs.SetString("levelList", levelID.ToString("00000") + ";");
        }
    }

    public int getLevelID()
    {
        return levelID;
    }

    public LevelType getTypeBoard()
    {
        // Matching is exact and case-sensitive, so "Rush" or "normal" both fall to the default.
        switch(typeBoard)
        {
            case "shuffle": return LevelType.shuffle;
            case "rush": return LevelType.rush;
            case "ghost": return LevelType.ghost;
            case "arcade": return LevelType.arcade;
            default: return LevelType.normal;
        }

    }

    public string getDirections()
    {
        return directions;
    }

    public int getNumberOfWordsToFind ()
    {
        return amountOfWords;
    }

    public int getNumberOfHiddenWordsToFind ()
    {
        return amountOfHiddenWords;
    }

    /// <summary>
    /// Sum of the two word counts; for example, 8 and 2 give 10.
    /// </summary>
    public int getTotalNumberOfWordsToFind ()
    {
        return amountOfWords + amountOfHiddenWords;
    }

    public int getPX ()
    {
        return px;
    }

    public int getPY ()
    {
        return py;
    }

    public int getPosition ()
    {
        return position;
    }

    public int getTimeLimit()
    {
        return timeLimit;
    }

    public int getTimeForRush()
    {
        return timeForRush;
    }

    public int getTimeForGhost()
    {
        return timeForGhost;
    }

    public int getTimeForArcade()
    {
        return timeForArcade;
    }

    public int getRatioOfHiddenLetters()
    {
        return ratioOfHiddenLetters;
    }

    public int getRatioOfCrossingWords()
    {
        return ratioOfCrossingWords;
    }

    public int getRatioOfShapes()
    {
        return ratioOfShapes;
    }

    public string getConfigOfJumpingStaplers()
    {
        return configOfJumpingStaplers;
    }

    public string getConfigOfDoubleLetters()
    {
        return configOfDoubleLetters;
    }

    public void setLevelID (int a)
    {
        levelID = a;
    }

    public void setTypeBoard (string a)
    {
        typeBoard = a;
    }

    public void setDirections (string a)
    {
        directions = a;
    }

    public void setAmountOfWords (int a)
    {
        amountOfWords = a;
    }
    
    public void setAmountOfHiddenWords (int a)
    {
        amountOfHiddenWords = a;
    }

    public void setPX (int a)
    {
        px = a;
    }

    public void setPY (int a)
    {
        py = a;
    }
    
    public void setPosition (int a)
    {
        position = a;
    }

    public void setTimeLimit(int a)
    {
        timeLimit = a;
    }

    public void setTimeForRush(int a)
    {
        timeForRush = a;
    }

    public void setTimeForGhost(int a)
    {
        timeForGhost = a;
    }

    public void setTimeForArcade(int a)
    {
        timeForArcade = a;
    }

    public void setRatioOfHiddenLetters(int a)
    {
        ratioOfHiddenLetters = a;
    }

    public void setRatioOfCrossingWords(int a)
    {
        ratioOfCrossingWords = a;
    }

    public void setRatioOfShapes(int a)
    {
        ratioOfShapes = a;
    }

    public void setConfigOfJumpingStaplers(string a)
    {
        configOfJumpingStaplers = a;
    }

    public void setConfigOfDoubleLetters(string a)
    {
        configOfDoubleLetters = a;
    }

    /// <summary>
    /// Orders by position only, so sorting a list of levels puts them in position order regardless
    /// of ID, and equal positions compare as equal.
    /// </summary>
    public int CompareTo (Level other)
    {
        return position.CompareTo( other.getPosition() );
    }

    /// <summary>
    /// Produces the record setLevel reads: the ID padded to five digits, then the other sixteen
    /// fields joined by semicolons in the same index order. typeBoard is written as stored text,
    /// not through getTypeBoard.
    /// </summary>
    public string levelToString()
    {
        return levelID.ToString("00000") + ";" + typeBoard + ";" + directions + ";" 
            + amountOfWords + ";" + amountOfHiddenWords + ";" + px + ";" + py + ";" + position + ";" 
            + timeLimit + ";" + timeForRush + ";" + timeForGhost + ";" + timeForArcade + ";" + ratioOfHiddenLetters + ";" + ratioOfCrossingWords + ";" + ratioOfShapes 
            + ";" + configOfJumpingStaplers.Replace(';','_') + ";" + configOfDoubleLetters.Replace(';', '_');
    }

}
