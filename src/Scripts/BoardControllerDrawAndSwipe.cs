/*
 * Builds and runs the letter grid of a word-search level. It fills a grid of BoardLetter cells
 * from BoardCreator, lays the grid and the word panels out inside two UI areas, and turns touch
 * input (letterSelected while dragging, then letterReleased) into a straight or diagonal selection
 * that is checked against the word list. Each found word moves from wordsNotFound to wordsFound
 * through deleteWord, which hands off to the ghost, shuffle, rush or arcade rules; these may hide
 * letters, rebuild the grid or activate the next word. Double letters, hidden letters and jumping
 * rocks are layered onto the same cells, and progress is written to ZPlayerPrefs under
 * board_current_* keys and read back in the constructor so a level resumes. The owner calls
 * onBeforeLevelStart, then onLevelStart, and finally onLevelDestroy so the static timer events
 * drop this object.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class BoardControllerDrawAndSwipe
{
  /// <summary>
  /// Owner that receives found words, timer and power-up queries; it is also handed to every
  /// BoardLetter at setup.
  /// </summary>
  private BoardControllerPuzzle boardControllerPuzzle;
  private BoardCreator boardCreator;

  /// <summary>
  /// Grid of cells indexed [x, y]: the first index runs 0..getPX()-1 and sets the horizontal
  /// position in drawBoard, the second runs 0..getPY()-1 and moves down the screen as it grows.
  /// letterSelected and lookForCombination call the first index col and the second row.
  /// </summary>
  private BoardLetter[,] board;
  private GameObject boardArea;

  /// <summary>
  /// One BoardWordToFind per panel in the words area, including arcade dummy entries added by
  /// onSetWordsForNonTimedArcade; its order is shuffled and decides where drawWords puts each
  /// panel.
  /// </summary>
  private List<BoardWordToFind> words;
  /// <summary>
  /// Values of the words flagged hidden, kept in step with the hidden flag on the matching entries
  /// of words.
  /// </summary>
  private List<string> hiddenWords;
  /// <summary>
  /// Word strings still to find on the current grid; deleteWord moves entries to wordsFound, and
  /// grid resets are built from this list.
  /// </summary>
  private List<string> wordsNotFound;
  /// <summary>
  /// Word strings found so far in the level; unlike wordsNotFound it is not cleared when
  /// createTheBoard builds a new grid.
  /// </summary>
  private List<string> wordsFound;

  private GameObject wordsArea;
  private GameObject wordToFindPanelPrefab;

  private GameObject letterPrefab;
  private Level level;

  private GameObject selectorPrefab;

  /// <summary>
  /// Parent of every selector bar, live or restored; it is created after the letters under the same
  /// board area, so as a later sibling it draws over them in Unity UI.
  /// </summary>
  private GameObject selectorContainer;
  /// <summary>
  /// Bar of the swipe in progress, or null when none; letterReleased drops the reference after a
  /// valid word without destroying the object, so that bar stays in selectorContainer.
  /// </summary>
  private GameObject selector;
  private BoardSelectedWordBar selectedWordBar;

  /// <summary>
  /// Start cell of the current swipe; -1 in either value means no swipe is running, and
  /// letterReleased sets both back to -1.
  /// </summary>
  private int initialRow = -1;
  private int initialCol = -1;

  /// <summary>
  /// Cells covered by the current selection in swipe order from the start cell; lookForCombination
  /// rebuilds it on every move and the found and failed animations walk it in this order.
  /// </summary>
  private List<BoardLetter> listOfSwypeLetters;

  /// <summary>
  /// When true, the next valid release ends its bar without letterFoundAnimation and clears this
  /// flag.
  /// </summary>
  private bool skipFoundAnimation;

  /// <summary>
  /// Queue of word counts, one per grid: createTheBoard reads the head entry and removes it once
  /// generation succeeds, and resetTheBoardForArcade removes the head when it brings in a new word.
  /// </summary>
  private List<int> multiBoardConfig;

  private GameObject jumpingStaplerPrefab;
  /// <summary>
  /// Rocks indexed by their ID; null until setUpJumpingRocks runs, which is why each jumpingRocks*
  /// helper returns early on null.
  /// </summary>
  private List<BoardJumpingRock> jumpingRocks;

  /// <summary>
  /// Tick counter for saveTimer; saveTimeSpent sets it to GameManager.FRAMES_FOR_SAVING_TIMER.
  /// </summary>
  private int saveTimeLeftControl;
  /// <summary>
  /// Tick counter for saveRushWordForTimedLevels, set back to 0 by onWordFoundForRush when a new
  /// rush word starts.
  /// </summary>
  private int saveRushTimerControl;

  /// <summary>
  /// Rush time and ghost count read from a save; each is used once and set back to 0 by the first
  /// onWordFoundForRush or onSetLetterForTimedGhost call that needs it, and 0 means nothing was
  /// restored.
  /// </summary>
  private int rushTimerInitial;
  private int ghostLevelInitial;

  /// <summary>
  /// Sets up a PX by PY grid of placeholder cells, subscribes to the timer events and, when a save
  /// exists for this level ID, rebuilds the level from it; a new grid is otherwise made later by
  /// onBeforeLevelStart. If the load fails the save is deleted and the Board scene is loaded again,
  /// so the next load finds no save.
  /// </summary>
  public BoardControllerDrawAndSwipe(BoardControllerPuzzle boardControllerPuzzleParam, Level levelParam, GameObject boardAreaParam, GameObject wordsAreaParam, GameObject wordToFindPanelParam, GameObject selectedWordBarParam, GameObject selectorPrefabParam, GameObject letterPrefabParam, GameObject jumpingStaplerPrefabParam){
    level = levelParam;
    boardControllerPuzzle = boardControllerPuzzleParam;
    boardArea = boardAreaParam;
    wordsArea = wordsAreaParam;
    selectedWordBar = selectedWordBarParam.GetComponent<BoardSelectedWordBar>();
    selectorPrefab = selectorPrefabParam;
    wordToFindPanelPrefab = wordToFindPanelParam;
    letterPrefab = letterPrefabParam;
    jumpingStaplerPrefab = jumpingStaplerPrefabParam;
    // Timer.OnTimerTick is reached through the type name, so it is static and this subscription
    // keeps the object reachable until onLevelDestroy removes it.
    Timer.OnTimerTick += saveTimer;
    saveTimeLeftControl = 0;
    saveRushTimerControl = 0;
    // Attached only for timed rush levels; onLevelDestroy removes it unconditionally, and removing
    // a handler that was never added leaves a C# event unchanged.
    if (level.getTimeLimit() > 0 && level.getTypeBoard() == Level.LevelType.rush) {
      BoardWordToFindElement.OnRushTimerTick += saveRushWordForTimedLevels;
    }
    rushTimerInitial = 0;
    ghostLevelInitial = 0;
    // The tutorial's canned save is written before the saved-level check below, so that check
    // finds it and loads the tutorial grid instead of generating one.
    if(!GameManager.instance.playerIsTutorialBoardNormalCompleted() && level.getLevelID() == GameManager.instance.playerGetLevelIdForTutorial()){
      loadLevelForNormalTutorial();
    }
    boardCreator = new BoardCreator(level);
    selectedWordBar.setWordToDisplay(string.Empty);
    jumpingRocks = null;
    //board
    words = new List<BoardWordToFind>();
    hiddenWords = new List<string>();
    wordsNotFound = new List<string>();
    wordsFound = new List<string>();
    listOfSwypeLetters = new List<BoardLetter>();
    // Cells are created once here; later grid resets only rewrite their values, so the GameObjects
    // and their layout are reused.
    board = new BoardLetter[level.getPX(), level.getPY()];
    for(int i=0;i<level.getPX();i++){
      for(int j=0;j<level.getPY();j++){
        GameObject letterGO = GameObject.Instantiate(letterPrefab);
        letterGO.transform.SetParent(boardArea.transform, false);
        BoardLetter letter = letterGO.GetComponent(typeof(BoardLetter)) as BoardLetter;
        board[i,j] = letter;
        // The "_" placeholder stays until drawBoard or loadFromMemory writes the real letters.
        board[i,j].initialSetup(i,j,"_",boardControllerPuzzle);
      }
    }
    selectorContainer = new GameObject();
    selectorContainer.transform.SetParent(boardArea.transform, false);
    selectorContainer.name = "SelectorContainer";
    multiBoardConfig = new List<int>();
    // Default queue entries go in first; loadFromMemory then appends saved entries after them
    // rather than replacing them.
    configureMultipleBoards();
    // A save belongs to one level ID at a time, stored as a five-digit string, so int.Parse turns
    // "00042" back into 42 for the comparison.
    if(ZPlayerPrefs.HasKey("board_current_levelInformation")){
      //load from memory
      if(level.getLevelID() == int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation"))) {
        if(!loadFromMemory()){
          deleteSavedLevel();
          GameManager.instance.onLaunchGreyCurtain(false);
          SceneManager.LoadScene("Board");
        }

      }
    }
  }

  /// <summary>
  /// Generates a grid for the head entry of multiBoardConfig, builds one panel per placed word,
  /// picks hidden words, adds arcade dummies, then draws and decorates the grid. Each round tries
  /// boardGeneratorInit up to five times; if all five fail it records the failure, bumps
  /// GameManager's retry count and calls itself for another round.
  /// </summary>
  private void createTheBoard(){
    //fill the board with words
    bool boardCreationSuccess = false;
    int boardCreationCount = 0;
    // Untimed arcade grids carry the remaining hidden words on top of the queued word: with 2
    // hidden words to find and none found, the head entry 1 becomes 3.
    if(level.getTimeLimit() == 0 && level.getTypeBoard() == Level.LevelType.arcade) {
      multiBoardConfig[0] += level.getNumberOfHiddenWordsToFind() - getNumberOfHiddenWordsFound();
    }
    while (!boardCreationSuccess && boardCreationCount < 5) {
      boardCreationSuccess = boardCreator.boardGeneratorInit(multiBoardConfig[0]);
      boardCreationCount++;
    }
    if (!boardCreationSuccess){
      GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "initBoard at " + level.getLevelID().ToString("00000"), 1);
      GameManager.instance.levelAddTriesToGenerateLevel(1);
      createTheBoard();
    }
    else{
      // The retry count and the head queue entry are only cleared after a grid has been built.
      GameManager.instance.levelResetTriesToGenerateLevel();
      multiBoardConfig.RemoveAt(0);
      // wordsFound is left alone, so words found on earlier grids still count toward the level.
      hiddenWords.Clear();
      wordsNotFound.Clear();
      words.Clear();
      List<BoardCreator.WordPosition> wordsFromBoardCreator = boardCreator.getListOfWordPositions();
      foreach(BoardCreator.WordPosition wordFromBoardCreator in wordsFromBoardCreator){
        //creating the words
        BoardWordToFind word = new BoardWordToFind();
        word.initialSetup(wordFromBoardCreator,wordToFindPanelPrefab,string.Empty,false);
        wordsNotFound.Add(wordFromBoardCreator.getValue());
        words.Add(word);
      }
      //set hidden words
      for(int i=0; i < level.getNumberOfHiddenWordsToFind(); i++){
        int wordID = UnityEngine.Random.Range(0,words.Count);
        while(hiddenWords.Contains(words[wordID].getValue()) || words[wordID].isArcadeDummyWord()){
          wordID = UnityEngine.Random.Range(0,words.Count);
        }
        words[wordID].setHiddenWord(true);
        hiddenWords.Add(words[wordID].getValue());
      }
      // Dummies are added after the hidden words are chosen and before the shuffle, so they are
      // never picked as hidden but are mixed into the panel order.
      if(level.getTimeLimit() <= 0 && level.getTypeBoard() == Level.LevelType.arcade) {
        onSetWordsForNonTimedArcade();
      }
      // Fisher–Yates shuffle of the panel order: each step swaps position n with a random position
      // 0..n, so with 3 words index 2 swaps with one of 0..2, then index 1 with 0 or 1.
      System.Random rng = new System.Random();
      int n = words.Count;
      while (n > 1) {
        n--;
        int k = rng.Next(n + 1);
        BoardWordToFind value = words[k];
        words[k] = words[n];
        words[n] = value;
      }
      // drawBoard must run before setUpDoubleLetters, which reads the cell values that drawBoard
      // writes to avoid "+" cells.
      drawBoard();
      drawWords();
      if (level.getConfigOfDoubleLetters()!="0") {
        setUpDoubleLetters();
      }
      if (level.getRatioOfHiddenLetters() > 0) {
        setUpHiddenLetters();
      }
      // A grid built after words were already found is saved at once; otherwise saving waits for
      // deleteWord to record the first find.
      if (wordsFound.Count>0) {
        saveBoardGrid();
        if (level.getConfigOfDoubleLetters()!="0") {
          saveDoubleLetters();
        }
      }
    }
  }

  /// <summary>
  /// Rebuilds the grid in place from the words still to find while keeping each word's panel:
  /// positions are refreshed with setupAfterReset, letters rewritten, double letters placed again
  /// and rock markers reapplied. The retry loop ends only when resetBoard succeeds, so this method
  /// returns true whenever it returns.
  /// </summary>
  public bool resetTheBoard(){
    bool createTheBoardSuccess = false;
    // Found words from the old grid have no place on the new one, so the list of words whose
    // selector is redrawn on load is emptied.
    saveSelectorWords(string.Empty);
    // With nothing left to place, the level is abandoned: the failure is reported, the save
    // removed and the main menu loaded.
    if (getWordsNotFound().ToArray().Length==0) {
      GameManager.instance.submitGoogleAnalytics(false, "error", "WordsNotFoundIsNull", level.getLevelID().ToString("00000"), 1);
      Fabric.Crashlytics.Crashlytics.RecordCustomException("boardControllerDrawAndSwype", "WordsNotFoundIsNull", "indexWordArrayIsNull");
      deleteSavedLevel();
      GameManager.instance.onLaunchGreyCurtain(false);
      SceneManager.LoadScene("MainMenu");
    }
    while(!createTheBoardSuccess){
      createTheBoardSuccess = boardCreator.resetBoard(getWordsNotFound().ToArray(),string.Empty);
    }
    List<BoardCreator.WordPosition> wordsFromBoardCreator = boardCreator.getListOfWordPositions();
    // Positions are matched to panels by string value; the first panel with that value takes the
    // new position.
    foreach(BoardCreator.WordPosition wordFromBoardCreator in wordsFromBoardCreator){
      foreach(BoardWordToFind word in words){
        if(word.getValue() == wordFromBoardCreator.getValue()){
          word.setupAfterReset(wordFromBoardCreator);
          break;
        }
      }
    }
    string[,] matrixString = boardCreator.getBoardInStringMatrix();
    for(int i=0; i<level.getPX();i++){
      for(int j=0; j<level.getPY();j++){
        board[i,j].setValue(matrixString[i,j]);
      }
    }
    // Old double values are cleared on every cell first, so setUpDoubleLetters, which skips cells
    // already double, places the full configured set again.
    if (level.getConfigOfDoubleLetters()!="0") {
      for(int i=0; i<level.getPX();i++){
        for(int j=0; j<level.getPY();j++){
          board[i,j].resetDoubleValue();
        }
      }
      setUpDoubleLetters();
    }
    // Rocks keep their screen positions; only their IDs on the underlying cells are written again.
    if(level.getConfigOfJumpingStaplers() != "0"){
      jumpingRocksSetRocksAfterShuffle();
    }
    // Before any find the full initial save is written; after that only the grid changes here,
    // since the word lists are the same.
    if(wordsFound.Count == 0){
      saveInitialConfig();
    }else{
      saveBoardGrid();
    }
    if (level.getConfigOfDoubleLetters()!="0") {
      saveDoubleLetters();
    }
    return createTheBoardSuccess;
  }

  /// <summary>
  /// Builds the next grid of an untimed arcade level: when every real word on the grid is found and
  /// the level still needs more, one new dictionary word is queued. The grid is then rebuilt from
  /// wordsNotFound, new panels get their first setup, dummy words are redrawn for the new letters,
  /// and the panels are shuffled and laid out again.
  /// </summary>
  public bool resetTheBoardForArcade(){
    bool createTheBoardSuccess = false;
    saveSelectorWords(string.Empty);
    boardControllerPuzzle.resetSelectors();
    //configuring board config file
    bool someWordNotUsed = false;
    int countWordsFound = 0;
    // someWordNotUsed tracks any unfound, non-hidden panel, dummies included; countWordsFound
    // counts real found words and leaves out hidden and dummy entries.
    foreach(BoardWordToFind wordToFind in words){
      if(!wordToFind.isFound() && !wordToFind.isHiddenWord()){
        someWordNotUsed = true;
      }
      if(wordToFind.isFound() && !wordToFind.isHiddenWord() && !wordToFind.isArcadeDummyWord()){
        countWordsFound++;
      }
    }
    // Example: with 5 words to find, 2 real words found and no unused panel, a third word is drawn
    // from the level's dictionary.
    if(!someWordNotUsed && level.getNumberOfWordsToFind() > countWordsFound){
      // The placeholder entry keeps RemoveAt(0) from throwing on an empty queue.
      if(multiBoardConfig.Count<=0){
        multiBoardConfig.Add(1);
      }
      multiBoardConfig.RemoveAt(0);
      //take another word
      List<string> wordsFromDictionaryInLevel = GameManager.instance.levelGetWordsForALevelFromDictionary(level.getLevelID());
      string newWordString = wordsFromDictionaryInLevel[UnityEngine.Random.Range(0,wordsFromDictionaryInLevel.Count)];
      // Redraws until the word is new to the level, neither found nor still waiting.
      while(wordsFound.Contains(newWordString) || wordsNotFound.Contains(newWordString)){
        newWordString = wordsFromDictionaryInLevel[UnityEngine.Random.Range(0,wordsFromDictionaryInLevel.Count)];
      }
      // The new panel only gets its value here; its initialSetup runs below once the grid gives it
      // a position, which is why that loop checks isInitialized.
      BoardWordToFind newWord = new BoardWordToFind();
      newWord.setValue(newWordString);
      wordsNotFound.Add(newWordString);
      words.Add (newWord);
    }
    List<string> listOfWordToBuildBoard = new List<string>(wordsNotFound);
    while(!createTheBoardSuccess){
      createTheBoardSuccess = boardCreator.resetBoard(listOfWordToBuildBoard.ToArray(),string.Empty);
    }
    List<BoardCreator.WordPosition> wordsFromBoardCreator = boardCreator.getListOfWordPositions();
    foreach(BoardCreator.WordPosition wordFromBoardCreator in wordsFromBoardCreator){
      foreach(BoardWordToFind word in words){
        // Dummy panels are skipped, so a dummy that shares a value with a placed word does not
        // take that position.
        if(word.getValue() == wordFromBoardCreator.getValue() && !word.isArcadeDummyWord()){
          if(word.isInitialized()){
          word.setupAfterReset(wordFromBoardCreator);
          }else{
            word.initialSetup(wordFromBoardCreator,wordToFindPanelPrefab,string.Empty,false);
          }
          break;
        }
      }
    }
    string[,] matrixString = boardCreator.getBoardInStringMatrix();
    for(int i=0; i<level.getPX();i++){
      for(int j=0; j<level.getPY();j++){
        board[i,j].setValue(matrixString[i,j]);
      }
    }
    // Dummy words are drawn after the letters are written, because each candidate is checked
    // against the current grid.
    onSetWordsForNonTimedArcade();
    if (level.getConfigOfDoubleLetters()!="0") {
      for(int i=0; i<level.getPX();i++){
        for(int j=0; j<level.getPY();j++){
          board[i,j].resetDoubleValue();
        }
      }
      setUpDoubleLetters();
    }
    if(level.getConfigOfJumpingStaplers() != "0"){
      jumpingRocksSetRocksAfterShuffle();
    }
    System.Random rng = new System.Random();
    int n = words.Count;
    while (n > 1) {
      n--;
      int k = rng.Next(n + 1);
      BoardWordToFind value = words[k];
      words[k] = words[n];
      words[n] = value;
    }
    drawWords();
    // After the first find the word lists and time are saved too, because this path may have added
    // a word to wordsNotFound.
    if(wordsFound.Count == 0){
      saveInitialConfig();
    }else{
      saveBoardGrid();
      saveWordsFoundAndNotFoundAndHiddenWords();
      saveTimeSpent(boardControllerPuzzle.getTimeSpentForLevel());
    }
    if (level.getConfigOfDoubleLetters()!="0") {
      saveDoubleLetters();
    }
    return createTheBoardSuccess;
  }

  /// <summary>
  /// Sets every cell back to the "_" placeholder with its own coordinates, the state the
  /// constructor leaves.
  /// </summary>
  private void cleanBoardLettersOfBoard(){
    for(int i=0;i<level.getPX();i++){
      for(int j=0;j<level.getPY();j++){
        board[i,j].initialSetup(i,j,"_",boardControllerPuzzle);
      }
    }
  }

  /// <summary>
  /// Fills the board queue: untimed arcade levels get one entry of 1 per word to find, so 4 words
  /// give [1, 1, 1, 1] and each grid starts with one real word; every other mode gets a single
  /// entry holding the level's total word count.
  /// </summary>
  private void configureMultipleBoards(){
    if(level.getTimeLimit() == 0 && level.getTypeBoard() == Level.LevelType.arcade) {
      for(int i=0;i<level.getNumberOfWordsToFind();i++){
        multiBoardConfig.Add(1);
      }
      return;
    }
    multiBoardConfig.Add(level.getTotalNumberOfWordsToFind());
  }

  /// <summary>
  /// Sizes every cell to the largest rectangle with the letter prefab's aspect ratio that fits PX
  /// by PY cells inside the board area less a 10-unit margin, centres the block and writes each
  /// cell's letter and rectangle. Positions are measured from the board area's centre, x rising
  /// with the first index and y falling with the second.
  /// </summary>
  private void drawBoard() {
    //setting the size of the letters
    float tamLetter = 0;
    float tamLetterVert = 0;
    int hSpace = 0;
    int vSpace = 0;
    float margin = 10;
    RectTransform letterRect = letterPrefab.GetComponent<RectTransform>();
    RectTransform boardRectTransform = boardArea.GetComponent<RectTransform>();
    float widthX = (boardRectTransform.rect.width - (level.getPX() * hSpace + margin * 2)) / level.getPX();
    float heightY = (boardRectTransform.rect.height - (level.getPY() * vSpace + margin * 2)) / level.getPY();
    float cuanX = widthX / letterRect.rect.width;
    float cuanY = heightY / letterRect.rect.height;
    float letterAspecRatio = letterRect.rect.width / letterRect.rect.height;
    // The axis with the smaller scale factor limits the size. Example: area 600x800, 6x6 cells,
    // square 100x100 prefab: widthX = 580/6 ≈ 96.7 and heightY = 780/6 = 130, so width limits and
    // each cell is 96.7 square.
    if(cuanX < cuanY) {
      tamLetter = widthX;
      tamLetterVert = widthX/letterAspecRatio;
    }
    else {
      tamLetter = heightY * letterAspecRatio;
      tamLetterVert = heightY;
    }
    //setting the position of each letter
    float offsetX = (boardRectTransform.rect.width - (tamLetter * level.getPX() + hSpace * level.getPX() + margin * 2))/2;
    float offsetY = (boardRectTransform.rect.height - (tamLetterVert * level.getPY() + vSpace * level.getPY() + margin * 2))/2;
    string[,] matrixString = boardCreator.getBoardInStringMatrix();
    for(int i=0;i<level.getPX();i++){
      for(int j=0;j<level.getPY();j++){
        board[i,j].setValue(matrixString[i,j]);
        RectTransform letterRectTransform = board[i,j].GetComponent<RectTransform>();
        // Cell (0,0) in the example: xMin = -300 + 10 = -290 and yMin = 400 - (10 + 100 + 96.7) ≈
        // 193.3, so its top edge sits at 290.
        float xMin = - boardRectTransform.rect.width/2 + tamLetter * i + hSpace * i + margin + offsetX;
        float yMin = boardRectTransform.rect.height/2 - (tamLetterVert * j + vSpace * j + margin + offsetY + tamLetterVert);
        // offsetMin is written first because offsetMax is computed from the value just written.
        letterRectTransform.offsetMin = new Vector2(xMin, yMin);
        float xMax = letterRectTransform.offsetMin.x + tamLetter;
        float yMax = letterRectTransform.offsetMin.y + tamLetterVert;
        letterRectTransform.offsetMax  = new Vector2(xMax, yMax);
      }
    }
  }

  /// <summary>
  /// Lays the panels out left to right, then down, in the current order of words. It uses 3 columns
  /// while (Count + 1) / 3 is below 7, that is up to 19 panels, and 5 columns beyond that.
  /// </summary>
  private void drawWords(){
    //calculate spaces
    int nColumns = 3;
    int nColumnsMaybe = 3;
    int nColumnsMayBeMax = 5;
    int nRows = 4;
    int nRowsMaybe = 7;
    int hSpace = 15;
    int vSpace = 10;
    int margin = 10;
    if(((words.Count+1)/nColumnsMaybe) < nRowsMaybe){
      nColumns = nColumnsMaybe;
    }else{
      nColumns = nColumnsMayBeMax;
    }
    RectTransform wordsAreaRectTransform = wordsArea.GetComponent<RectTransform>();
    float widthX = (wordsAreaRectTransform.rect.width - (nColumns * hSpace + margin*2))/nColumns;
    float heightY = 0;
    // Short lists keep 4 rows of fixed height; longer ones use (Count + 1) / nColumns rows, plus
    // one when that does not divide evenly. With 3 columns, 11 panels give 12 / 3 = 4 rows and 13
    // panels give 14 / 3 = 4 remainder 2, so 5 rows.
    if (((words.Count+1)/nColumns < nRows)) {
      heightY = (wordsAreaRectTransform.rect.height - (nRows * vSpace + margin*2))/nRows;
    }else if ((words.Count+1)%nColumns == 0) {
      heightY = (wordsAreaRectTransform.rect.height - ((((words.Count+1)/nColumns) * vSpace + margin*2)))/((words.Count+1) / nColumns);
    }else{
      heightY = (wordsAreaRectTransform.rect.height - ((((words.Count+1)/nColumns + 1) * vSpace + margin*2)))/((words.Count+1) / nColumns + 1);
    }
    //setting sizes
    float tamColumn = widthX;
    float tamRow = heightY;
    //setting positions
    int row = 0;
    int column = 0;
    for(int i=0;i<words.Count;i++){
      // Panels are reparented on every call, so a redraw after a reshuffle only moves the existing
      // panels.
      words[i].getWordPanel().gameObject.transform.SetParent(wordsArea.transform, false);
      RectTransform wordPanelRectTransform = words[i].getWordPanel().gameObject.GetComponent<RectTransform>();
      float xMin = - wordsAreaRectTransform.rect.width/2 + tamColumn * column + hSpace * column + margin;
      float yMin = wordsAreaRectTransform.rect.height/2 - (tamRow * row + vSpace * row + margin + tamRow);
      wordPanelRectTransform.offsetMin = new Vector2(xMin, yMin);
      float xMax = wordPanelRectTransform.offsetMin.x + tamColumn;
      float yMax = wordPanelRectTransform.offsetMin.y + tamRow;
      wordPanelRectTransform.offsetMax  = new Vector2(xMax, yMax);
      // The column wraps to 0 after nColumns panels and the row then advances.
      column++;
      column %= nColumns;
      if(column == 0){
          row++;
      }
      //showing wordPanel
      words[i].setUpWordPanel();
    }
  }

  /// <summary>
  /// Decides whether cell (finalRow, finalCol) can end the swipe begun at initialRow and
  /// initialCol. Without shapes or rocks, any end on the same row, the same column or a diagonal
  /// with equal row and column distance is accepted, the start cell included; levels with shapes or
  /// rocks also need a free path.
  /// </summary>
  private bool isValidCombination(int finalRow, int finalCol){
    if(level.getRatioOfShapes() > 0 || level.getConfigOfJumpingStaplers() != "0"){
      return shapesAndJumpingRocksIsValidCombination(finalRow, finalCol);
    }
    if (finalRow == initialRow || finalCol == initialCol) {
      return true;
    }
    if ((finalRow - initialRow == finalCol - initialCol) || (finalRow - initialRow == -(finalCol - initialCol))) {
        return true;
    }
    return false;
  }

  /// <summary>
  /// Walks from the start toward the end and rejects the path at the first "+" cell, or at a rock
  /// while the Catchem power-up is off; an end that is neither straight nor diagonal fails. The end
  /// cell is not visited by these loops, because letterSelected has already rejected it under the
  /// same two tests.
  /// </summary>
  private bool shapesAndJumpingRocksIsValidCombination(int finalRow, int finalCol){
    if(initialRow == finalRow){//horizontal
        int colIncrement = 1;
        if(initialCol > finalCol){
          colIncrement = -1;
        }
        // Example: start col 2 and end col 5 on one row visit cols 2, 3 and 4.
        for(int cursor = 0; (initialCol + cursor * colIncrement) != finalCol ; cursor++){
          if(board[initialCol + cursor * colIncrement, initialRow].getValue() == "+"){
            return false;
          }
          if (board[initialCol + cursor * colIncrement, initialRow].isJumpingRockInThisLetter() && !boardControllerPuzzle.isCatchemPowerUpActive()) {
            return false;
          }
        }
    }else if(initialCol == finalCol){//vertical
        int rowIncrement = 1;
        if(initialRow > finalRow){
          rowIncrement = -1;
        }
        for(int cursor = 0; (initialRow + cursor * rowIncrement) != finalRow ; cursor++){
          if(board[initialCol, initialRow + cursor * rowIncrement].getValue() == "+"){
            return false;
          }
          if (board[initialCol, initialRow + cursor * rowIncrement].isJumpingRockInThisLetter() && !boardControllerPuzzle.isCatchemPowerUpActive()) {
            return false;
          }
        }
    }else if ((finalRow - initialRow == finalCol - initialCol) || (finalRow - initialRow == -(finalCol - initialCol))) {//crossed
        int rowIncrement = 1;
        if(initialRow > finalRow){
          rowIncrement = -1;
        }
        int colIncrement = 1;
        if(initialCol > finalCol){
          colIncrement = -1;
        }
        for(int cursor = 0; (initialRow + cursor * rowIncrement) != finalRow ; cursor++){
          if(board[initialCol + cursor * colIncrement, initialRow + cursor * rowIncrement].getValue() == "+"){
            return false;
          }
          if (board[initialCol + cursor * colIncrement, initialRow + cursor * rowIncrement].isJumpingRockInThisLetter() && !boardControllerPuzzle.isCatchemPowerUpActive()) {
            return false;
          }
        }
    }else{//invalid combination
      return false;
    }
    return true;
  }

  /// <summary>
  /// Rebuilds the selection from the start cell to (row, col): it fills listOfSwypeLetters in swipe
  /// order, builds the real string and a display string with "-" for hidden letters, and shapes the
  /// bar for one of eight directions or a single cell. Callers pass isValidCombination first, since
  /// the diagonal loops step by the row distance and take the column distance to match.
  /// </summary>
  private void lookForCombination(int row, int col){
    string wordValue = string.Empty;//store the value of the shape of the word
    string wordValueDisplay = string.Empty;//store the value of the shape of the word to display
    // Bar sizes come from cell (0,0), relying on drawBoard giving every cell the same size.
    float letterWidth = board[0,0].GetComponent<RectTransform>().sizeDelta.x;
    float letterHeight = board[0,0].GetComponent<RectTransform>().sizeDelta.y;
    float offsetForMovingSelector;
    bool bottomSelected = false;
    bool topSelected = false;
    bool rightSelected = false;
    bool leftSelected = false;
    // Half the shorter side of a cell, used to shift the bar's anchor away from the start cell's
    // position.
    if(letterWidth > letterHeight){
        offsetForMovingSelector = letterHeight/2;
    }
    else{
        offsetForMovingSelector = letterWidth/2;
    }
    int countChars = 0;
    listOfSwypeLetters.Clear();
    // A swipe back onto the start cell sets no direction flag and leaves countChars at 0, which
    // sends the bar to the final single-cell branch.
    if(row == initialRow && col == initialCol){
      listOfSwypeLetters.Add(board[col, row]);
      wordValue = board[col , row].getValue();
      if (board[col , row].isLetterHidden()) {
        wordValueDisplay = "-";
      }else{
        wordValueDisplay = board[col , row].getValue();
      }
    }else if(row == initialRow && col > initialCol) {//rightside
      bottomSelected = false;
      topSelected = false;
      rightSelected = true;
      leftSelected = false;
      for (int i = initialCol ; i <= col ; i++) {
        listOfSwypeLetters.Add(board[i , row]);
        wordValue = wordValue + board[i , row].getValue();
        if (board[i , row].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[i , row].getValue();
        }
        countChars++;
      }
    }else if(row == initialRow && col < initialCol) {//leftside
      bottomSelected = false;
      topSelected = false;
      rightSelected = false;
      leftSelected = true;
      for (int i = initialCol ; i >= col ; i--) {
        listOfSwypeLetters.Add(board[i , row]);
        wordValue = wordValue + board[i , row].getValue();
        if (board[i , row].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[i , row].getValue();
        }
        countChars++;
      }
    }else if (row < initialRow && col == initialCol) {//bottom
      bottomSelected = true;
      topSelected = false;
      rightSelected = false;
      leftSelected = false;
      for (int i = initialRow ; i >= row ; i--) {
        listOfSwypeLetters.Add(board[col , i]);
        wordValue = wordValue + board[col , i].getValue();
        if (board[col , i].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[col , i].getValue();
        }
        countChars++;
      }
    }else if (row > initialRow && col == initialCol) {//top
      bottomSelected = false;
      topSelected = true;
      rightSelected = false;
      leftSelected = false;
      for (int i = initialRow ; i <= row ; i++) {
        listOfSwypeLetters.Add(board[col , i]);
        wordValue = wordValue + board[col , i].getValue();
        if (board[col , i].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[col , i].getValue();
        }
        countChars++;
      }
    }else if (row < initialRow && col < initialCol) {//bottomleftside
      bottomSelected = true;
      topSelected = false;
      rightSelected = false;
      leftSelected = true;
      for (int i = 0 ; i >= row - initialRow ; i--) {
        listOfSwypeLetters.Add(board[initialCol + i , initialRow + i]);
        wordValue = wordValue + board[initialCol + i , initialRow + i].getValue();
        if (board[initialCol + i , initialRow + i].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[initialCol + i , initialRow + i].getValue();
        }
        countChars++;
      }
    }else if (row > initialRow && col > initialCol) {//topRightside
      bottomSelected = false;
      topSelected = true;
      rightSelected = true;
      leftSelected = false;
      for (int i = 0 ; i <= row - initialRow ; i++) {
        listOfSwypeLetters.Add(board[initialCol + i , initialRow + i]);
        wordValue = wordValue + board[initialCol + i , initialRow + i].getValue();
        if (board[initialCol + i , initialRow + i].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[initialCol + i , initialRow + i].getValue();
        }
        countChars++;
      }
    }else if (row > initialRow && col < initialCol) {//topLeftside
      bottomSelected = false;
      topSelected = true;
      rightSelected = false;
      leftSelected = true;
      for (int i = 0 ; i <= row - initialRow ; i++) {
        listOfSwypeLetters.Add(board[initialCol - i , initialRow + i]);
        wordValue = wordValue + board[initialCol - i , initialRow + i].getValue();
        if (board[initialCol - i , initialRow + i].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[initialCol - i , initialRow + i].getValue();
        }
        countChars++;
      }
    }else if (row < initialRow && col > initialCol) {//BottomRightside
      bottomSelected = true;
      topSelected = false;
      rightSelected = true;
      leftSelected = false;
      for (int i = 0 ; i >= row - initialRow ; i--) {
        listOfSwypeLetters.Add(board[initialCol - i , initialRow + i]);
        wordValue = wordValue + board[initialCol - i , initialRow + i].getValue();
        if (board[initialCol - i , initialRow + i].isLetterHidden()) {
          wordValueDisplay = wordValueDisplay + "-";
        }else{
          wordValueDisplay = wordValueDisplay + board[initialCol - i , initialRow + i].getValue();
        }
        countChars++;
      }
    }
    // Defaults for the single-cell case; each direction branch below sets its own pivot.
    selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0.5f, 0.5f);
    selector.GetComponent<BoardControlSelector>().set_negative_rotation();
    // The bar starts at the start cell's local position; direction only changes rotation, length
    // and the anchor shift.
    selector.GetComponent<BoardControlSelector>().set_start_position(board[initialCol,initialRow].transform.localPosition.x, board[initialCol,initialRow].transform.localPosition.y);
    if(bottomSelected){
      if(rightSelected){//bottom right side
        selector.GetComponent<BoardControlSelector>().set_rotation(45f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(- offsetForMovingSelector/1.5f, - offsetForMovingSelector/1.5f);
        // Diagonal length is countChars cell diagonals minus a third of one: for 60x60 cells the
        // diagonal is about 84.9, so 3 letters give 3 × 84.9 - 28.3 ≈ 226.3.
        selector.GetComponent<BoardControlSelector>().set_long(countChars * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
      }else if(leftSelected){//bottom left side
        selector.GetComponent<BoardControlSelector>().set_rotation(135f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(offsetForMovingSelector/1.5f, - offsetForMovingSelector/1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(countChars * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
      }else{//bottom
        selector.GetComponent<BoardControlSelector>().set_rotation(90f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(0 , - offsetForMovingSelector);
        // Straight bars span countChars cells, e.g. 4 letters of height 60 give 240.
        selector.GetComponent<BoardControlSelector>().set_long(countChars * letterHeight);
      }
    }else if (topSelected) {
      if(rightSelected){//top right side
        selector.GetComponent<BoardControlSelector>().set_rotation(315f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(- offsetForMovingSelector/1.5f, offsetForMovingSelector/1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(countChars * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
      }else if(leftSelected){//top left side
        selector.GetComponent<BoardControlSelector>().set_rotation(225f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(offsetForMovingSelector/1.5f, offsetForMovingSelector/1.5f);
        selector.GetComponent<BoardControlSelector>().set_long(countChars * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
      }else{//top
        selector.GetComponent<BoardControlSelector>().set_rotation(270f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(0 , offsetForMovingSelector);
        selector.GetComponent<BoardControlSelector>().set_long(countChars * letterHeight);
      }
    }else if (rightSelected) {
      if(!bottomSelected && !topSelected){//rightside
        selector.GetComponent<BoardControlSelector>().set_rotation(0);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(- offsetForMovingSelector , 0);
        selector.GetComponent<BoardControlSelector>().set_long(countChars * letterWidth);
      }
    }else if (leftSelected) {
      if(!bottomSelected && !topSelected){//leftside
        selector.GetComponent<BoardControlSelector>().set_rotation(180f);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(+ offsetForMovingSelector , 0);
        selector.GetComponent<BoardControlSelector>().set_long(countChars * letterWidth);
      }
    }else{
        selector.GetComponent<BoardControlSelector>().set_rotation(0);
        selector.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pivot(0.5f, 0.5f);
        selector.GetComponent<BoardControlSelector>().set_adjust_pos(0 , 0);
        selector.GetComponent<BoardControlSelector>().set_long(letterWidth);
    }
    // The real string is what letterReleased checks; the masked one is what the bar shows.
    selectedWordBar.setWordValue(wordValue);
    selectedWordBar.setWordToDisplay(wordValueDisplay);
  }

  /// <summary>
  /// Handles a touch on cell (row, col), read as board[col, row]; "+" cells and rock cells, unless
  /// the Catchem power-up is on, are ignored. The first accepted cell starts a swipe by creating
  /// the bar and recording the start; later cells update the selection only when isValidCombination
  /// accepts them, so an invalid cell leaves the last valid selection on screen.
  /// </summary>
  public void letterSelected(int row, int col, float px, float py){
    if(board[col, row].getValue() == "+"){
      return;
    }
    if (board[col, row].isJumpingRockInThisLetter() && !boardControllerPuzzle.isCatchemPowerUpActive()) {
      return;
    }
    // Either sentinel or a missing bar means no swipe is running, so this cell becomes the start.
    if((initialRow == -1 || initialCol == -1) || selector == null){
      listOfSwypeLetters.Add(board[col, row]);
      selector = UnityEngine.Object.Instantiate(selectorPrefab);
      // The bar begins at one cell's size so a single-letter selection covers one cell.
      selector.GetComponent<RectTransform>().sizeDelta = new Vector2(board[0,0].GetComponent<RectTransform>().sizeDelta.x, board[0,0].GetComponent<RectTransform>().sizeDelta.y);
      selector.transform.SetParent(selectorContainer.transform, false);
      selector.transform.localScale = new Vector2(1,1);
      selector.GetComponent<BoardControlSelector>().init();
      selector.GetComponent<BoardControlSelector>().set_start_position(board[col,row].transform.localPosition.x, board[col,row].transform.localPosition.y);
      initialRow = row;
      initialCol = col;
      selectedWordBar.setWordValue(board[col, row].getValue());
      if(board[col, row].isLetterHidden()){
        selectedWordBar.setWordToDisplay("-");
      }else{
        selectedWordBar.setWordToDisplay(board[col, row].getValue());
      }
      if(GameManager.instance.settingGetSound()){
        SoundManager.SM.playSwypeSound();
      }
    }else if(isValidCombination(row, col)){
      lookForCombination(row, col);
      if (GameManager.instance.settingGetSound()) {
        SoundManager.SM.playSwypeSound();
      }
    }
  }


  /// <summary>
  /// Ends the swipe: the selected string is checked with isValidWord, and either the failed path
  /// runs or the word goes to boardControllerPuzzle.onWordFound and the bar's end state is chosen.
  /// Both paths then clear the word bar and set the start sentinels back to -1 for the next
  /// letterSelected.
  /// </summary>
  public void letterReleased(){
    if(!isValidWord(selectedWordBar.getWordValue())){
      letterFailedAnimation();
      if(selector != null){
        selector.GetComponent<BoardControlSelector>().set_end_selector(false);
      }
      SoundManager.SM.playWordMissedSound();
    }else{
      // Uses the count from before this word is reported: with 6 panels, finds 1 to 5 show the
      // encouragement text and the sixth does not.
      if(getTotalNumberOfFoundWords() < (words.Count - 1)){
        boardControllerPuzzle.encourageTextAnimation();
      }
      SoundManager.SM.playWordFoundSound();
      if(selector != null){
        // true ends the bar in the found state, the same call loadLevelSetSelector makes for
        // restored found words.
        selector.GetComponent<BoardControlSelector>().set_end_selector(true);
        // The freeze state is read before onWordFound runs, so the branches below see it as it was
        // when the word was released.
        bool freezePowerUpIsActive = false;
        if (level.getTypeBoard() == Level.LevelType.shuffle) {
          freezePowerUpIsActive = boardControllerPuzzle.isFreezePowerUpActive();
        }
        boardControllerPuzzle.onWordFound(selectedWordBar.getWordValue());
        /*
        if we found the last word the board resets
        if not we need some validations for the shuffle board
        shuffleboard will not remove the last word if the freeze power up is active, so we don't need to make the word disapear
        shuffle board will eventualy remove this word if we stop the freeze power up so in this case we need to hide de word
        Also if we don't have found all the words and the word is not a hidden word we need to animate the word
        */
        if(wordsNotFound.Count > 0){
          if (level.getTypeBoard() == Level.LevelType.shuffle) {
            if(!freezePowerUpIsActive){
              selector.GetComponent<BoardControlSelector>().set_end_selector(false);
            }
          }else if (level.getTypeBoard() == Level.LevelType.arcade && level.getTimeLimit() <= 0 && !hiddenWords.Contains(selectedWordBar.getWordValue())) {
            selector.GetComponent<BoardControlSelector>().set_end_selector(false);
          }else if (skipFoundAnimation) {
            selector.GetComponent<BoardControlSelector>().set_end_selector(false);
            skipFoundAnimation = false;
          }else if(level.getTypeBoard() == Level.LevelType.arcade && level.getTimeLimit() <= 0 && !hiddenWords.Contains(selectedWordBar.getWordValue()) && level.getNumberOfWordsToFind() > getNumberOfFoundWords()){
            selector.GetComponent<BoardControlSelector>().set_end_selector(false);
          }else{
            letterFoundAnimation();
          }
          clearListOfSwyppedLetters();
        }
      }
      // The reference is dropped without destroying the object, so the ended bar stays under
      // selectorContainer.
      selector = null;
    }
    selectedWordBar.setWordValue(string.Empty);
    selectedWordBar.setWordToDisplay(string.Empty);
    initialRow = -1;
    initialCol = -1;
  }
  /// <summary>
  /// Cancels a half-done swipe by clearing its cells and ending its bar without the found state;
  /// onAfterLevelPaused calls this.
  /// </summary>
  public void resetSelector(){
    clearListOfSwyppedLetters();
    if(selector != null){
      selector.GetComponent<BoardControlSelector>().set_end_selector(false);
    }
  }

  /// <summary>
  /// Returns the live list, not a copy, so the animations below see it and then clear it.
  /// </summary>
  public List<BoardLetter> getListOfSwyppedLetters(){
    return listOfSwypeLetters;
  }

  public void clearListOfSwyppedLetters(){
    listOfSwypeLetters.Clear();
  }

  public void selectedWordBarRelocate(bool isWordHintPowerUpActive){
    selectedWordBar.setPosition(isWordHintPowerUpActive);
  }


  /// <summary>
  /// Every real word of the level so far, found first then waiting; hidden words are included and
  /// dummy words are not, since neither list holds them.
  /// </summary>
  public List<string> getWordsUsedInLevel() {
    List<string> takenWords = new List<string>(wordsFound);
    takenWords.AddRange(wordsNotFound);
    return takenWords;
  }

  /// <summary>
  /// Appends this level's words to the ';'-separated history in board_words_used_last_levels and
  /// sends each to analytics. Split leaves one empty entry after the trailing ';', and Remove drops
  /// only the first empty string it finds.
  /// </summary>
  private void addUsedWordsToLastLevelsUsedWords() {
    List<string> lastLevelsUsedWords;
    if (ZPlayerPrefs.HasKey("board_words_used_last_levels")) {
      lastLevelsUsedWords = new List<string>(ZPlayerPrefs.GetString("board_words_used_last_levels").Split(';'));
  	}else{
      lastLevelsUsedWords = new List<string>();
    }
    lastLevelsUsedWords.Remove(string.Empty);
    string theJoinWords = string.Empty;
    foreach(string word in lastLevelsUsedWords){
      theJoinWords = theJoinWords + word + ";";
    }
    foreach(string word in getWordsUsedInLevel()){
      GameManager.instance.submitGoogleAnalytics(false, "Words", word, level.getLevelID().ToString("00000"), 1);
      theJoinWords = theJoinWords + word + ";";
    }
    ZPlayerPrefs.SetString("board_words_used_last_levels",theJoinWords);
  }

  /// <summary>
  /// Values of all panels in their current order, dummies included.
  /// </summary>
  public List<string> getWords() {
    List<string> listOfStringWords = new List<string>();
    foreach(BoardWordToFind wordToFind in words){
      listOfStringWords.Add(wordToFind.getValue());
    }
    return listOfStringWords;
  }

  public List<string> getWordsNotFound() {
    return wordsNotFound;
  }
  public List<string> getWordsFound() {
    return wordsFound;
  }

  /// <summary>
  /// Counts hidden and non-hidden finds alike; getNumberOfFoundWords and
  /// getNumberOfHiddenWordsFound split this total between them.
  /// </summary>
  public int getTotalNumberOfFoundWords() {
    return wordsFound.Count;
  }
  public int getNumberOfFoundWords() {
    int numberOfFoundWords = 0;
    foreach (string word in wordsFound) {
      if( !hiddenWords.Contains(word) ){
        numberOfFoundWords++;
      }
    }
    return numberOfFoundWords;
  }
  public int getNumberOfHiddenWordsFound() {
    int numberOfFoundWords = 0;
    foreach (string word in wordsFound) {
      if( hiddenWords.Contains(word) ){
        numberOfFoundWords++;
      }
    }
    return numberOfFoundWords;
  }

  /// <summary>
  /// Accepts a string only if it equals the value of an unfound panel; the first panel with that
  /// value decides. On arcade levels that panel must also be the active arcade word or a hidden
  /// word, unless the level has no time limit; other modes accept any unfound match.
  /// </summary>
  public bool isValidWord(string word){
    foreach(BoardWordToFind wordToFind in words){
      if(word == wordToFind.getValue()){
        if(wordToFind.isFound()){
          return false;
        }
        if(level.getTypeBoard() == Level.LevelType.arcade){
          if(wordToFind.isArcadeWordActive() || hiddenWords.Contains(word) || level.getTimeLimit() <= 0){
            return true;
          }else{
            return false;
          }
        }
        return true;
      }
    }
    return false;
  }

  /// <summary>
  /// Records a find and lets the level mode react. A word in wordsNotFound is marked found on its
  /// panel, moved to wordsFound, and progress saved; the mode handlers below then run even for a
  /// word not in that list, such as an arcade dummy. Returns true when a handler reports the level
  /// done or a shuffle rebuild reports failure, false otherwise.
  /// </summary>
  public bool deleteWord(string word){
    bool foundInNotFounded = false;
    foreach (string wordSeeking in wordsNotFound){
      if(word == wordSeeking){
        foundInNotFounded = true;
        break;
      }
    }
    if(foundInNotFounded) {
      foreach(BoardWordToFind wordToFind in words){
        if(wordToFind.getValue() == word){
          wordToFind.setFound(true);
          break;
        }
      }
      wordsNotFound.Remove(word);
      wordsFound.Add(word);
      // The first find writes the full save of grid, lists, time and queue; later finds update
      // only the word lists and time.
      if(wordsFound.Count == 1) {
        saveInitialConfig();
        // During the normal tutorial the first find moves the tutorial panel on, if one is in the
        // scene.
        if(!GameManager.instance.playerIsTutorialBoardNormalCompleted() && level.getLevelID() == GameManager.instance.playerGetLevelIdForTutorial()) {
          TutorialPanel tutorialPanel = UnityEngine.Object.FindObjectOfType(typeof(TutorialPanel)) as TutorialPanel;
          if(tutorialPanel){
            tutorialPanel.onContinueButtonClicked();
          }
        }
      }
      else {
        saveWordsFoundAndNotFoundAndHiddenWords();
        saveTimeSpent(boardControllerPuzzle.getTimeSpentForLevel());
      }
      // The word joins the list whose selector bars are redrawn on load.
      saveSelectorWords(word);
    }

    // With nothing left, ghost and arcade decide whether the level is done, rush runs for its side
    // effects and every other mode counts as done. A finished level drops its save; otherwise the
    // lists are saved again, since arcade may have added a word.
    if (wordsNotFound.Count == 0) {
      bool res = true ;
      if(level.getTypeBoard() == Level.LevelType.ghost) {
        res = onWordFoundForGhost();
      }
      if(level.getTypeBoard() == Level.LevelType.arcade) {
        res = onWordFoundForArcade();
      }
      if(level.getTypeBoard() == Level.LevelType.rush) {
        onWordFoundForRush();
      }
      if(res) {
        deleteSavedLevel();
      }else{
        saveWordsFoundAndNotFoundAndHiddenWords();
      }
      return res;
    }else{
      if(level.getTypeBoard() == Level.LevelType.shuffle) {
        return onWordFoundForShuffle();
      }
      if(level.getTypeBoard() == Level.LevelType.ghost) {
        return onWordFoundForGhost();
      }
      if(level.getTypeBoard() == Level.LevelType.arcade) {
        return onWordFoundForArcade();
      }
      if(level.getTypeBoard() == Level.LevelType.rush) {
        onWordFoundForRush();
      }
    }
    return false;
  }

  /// <summary>
  /// Turns on the free-hint look for every hidden word not yet found; hiddenWordFreeHintDisabled
  /// below turns it off for the same set.
  /// </summary>
  public void hiddenWordFreeHintEnabled(){
    foreach(BoardWordToFind wordToFind in words){
      if(wordToFind.isHiddenWord() && !wordToFind.isFound()){
        wordToFind.setWordPanelHiddenWordFreeHintEnabled();
      }
    }
  }
  public void hiddenWordFreeHintDisabled(){
    foreach(BoardWordToFind wordToFind in words){
      if(wordToFind.isHiddenWord() && !wordToFind.isFound()){
        wordToFind.setWordPanelHiddenWordFreeHintDisabled();
      }
    }
  }

  //particularities board type
  //GHOST
  public bool onSetLetterForTimedGhost(){
    //calcule how many previous and decrement the level
    int countHiddenLetter = 0;
    // Hides one more letter on a timed ghost level and returns false once every cell is already
    // hidden. The count of hidden cells taken here, before this call adds any, is what gets saved;
    // a restored ghostLevelInitial of 4 re-hides 3 cells with setGhostFromFile and then starts 1
    // timed ghost.
    for(int i=0; i<level.getPX(); i++){
      for(int j=0; j<level.getPY(); j++){
        if(board[i,j].isLetterHidden()){
          countHiddenLetter++;
        }
      }
    }
    if(countHiddenLetter == level.getPX()*level.getPY()){
      return false;
    }
    int number = 1;
    if(ghostLevelInitial > 0) {
      number = ghostLevelInitial;
      ghostLevelInitial = 0;
      while(number > 1) {
        int row = UnityEngine.Random.Range(0, level.getPX());
        int col = UnityEngine.Random.Range(0, level.getPY());
        if(!board[row,col].isLetterHidden()){
          board[row,col].setGhostFromFile();
          number--;
        }
      }
    }
    // Random cells are retried until an unhidden one comes up; the new ghost lasts
    // getTimeForGhost().
    while(number > 0) {
      int row = UnityEngine.Random.Range(0, level.getPX());
      int col = UnityEngine.Random.Range(0, level.getPY());
      if(!board[row,col].isLetterHidden()){
        board[row,col].setGhostActive(level.getTimeForGhost() * 1f);
        number--;
      }
    }
    saveGhostWordForTimedLevels(countHiddenLetter);
    return true;
  }
  /// <summary>
  /// Clears every ghost; on timed levels one new ghost starts straight away.
  /// </summary>
  public void onResetGhost(){
    foreach (BoardLetter letter in board){
      letter.resetGhost();
    }
    if(level.getTimeLimit() > 0) {
      onSetLetterForTimedGhost();
    }
  }
  /// <summary>
  /// Called after each find: returns true once all words are found. On untimed levels each find
  /// hides PX*PY*timeForGhost/100/(total+1) more random cells, at least 1, in integer steps: 8x8
  /// cells, 50 and 7 words give 3200/100/8 = 4.
  /// </summary>
  private bool onWordFoundForGhost() {
    if (level.getTotalNumberOfWordsToFind() == wordsFound.Count) {
      return true;
    }
    if(level.getTimeLimit() <= 0) {
      int numberOfChars = (level.getPX() * level.getPY()) * level.getTimeForGhost() / 100 / (level.getTotalNumberOfWordsToFind() + 1);
      if(numberOfChars < 1){
        numberOfChars = 1;
      }
      while(numberOfChars > 0) {
        int row = UnityEngine.Random.Range(0, level.getPX());
        int col = UnityEngine.Random.Range(0, level.getPY());
        if(!board[row,col].isLetterHidden()){
          board[row,col].setGhostActive(1f);
          numberOfChars--;
        }
      }
    }
    clearListOfSwyppedLetters();
    return false;
  }
  //SHUFFLE
  private bool onWordFoundForShuffle() {
    // After a find that leaves words: while the freeze power-up is on, the find stops it and the
    // grid stays; otherwise the grid is rebuilt from the remaining words and all selectors are
    // cleared. Returns true only if the rebuild reports failure.
    clearListOfSwyppedLetters();
    if(boardControllerPuzzle.isFreezePowerUpActive()){
      boardControllerPuzzle.stopFreezePowerUp();
      return false;
    }
    bool createTheBoardSuccess = resetTheBoard();
    saveSelectorWords(string.Empty);
    boardControllerPuzzle.resetSelectors();
    if (!createTheBoardSuccess) {
      GameManager.instance.submitGoogleAnalytics(false, "error", "shuffle", "onWordFound at " + level.getLevelID().ToString("00000"), 1);
      return true;
    }
    return false;
  }
  //RUSH
  public void onBeforeTutorialForRush() {
    // Before the rush tutorial the words area is shown and, on untimed levels, the first panel
    // gets blur level 2; onAfterTutorialForRush sets it back to 0.
    wordsArea.SetActive(true);
    if(level.getTimeLimit() <= 0){
      words[0].setRushBlurLevel(2);
    }
  }
  public void onAfterTutorialForRush() {
    if(level.getTimeLimit() <= 0){
      words[0].setRushBlurLevel(0);
    }else{
      // On timed levels the first active rush word restarts its full time.
      foreach(BoardWordToFind wordToFind in words){
        if(wordToFind.isRushWordActive()){
          wordToFind.setRushTime(level.getTimeForRush());
          break;
        }
      }
    }
  }
  /// <summary>
  /// Restarts the full rush time on the first active rush word, when there is one.
  /// </summary>
  public void onContinueRush() {
    foreach(BoardWordToFind wordToFind in words){
      if(wordToFind.isRushWordActive()){
        wordToFind.setRushTime(level.getTimeForRush());
        break;
      }
    }
  }
  /// <summary>
  /// Returns true once all words are found; otherwise it prepares the next rush word and returns
  /// false. Untimed: the first unfound, non-hidden panel in order gets blur found/total, so 3 of 10
  /// found gives 0.3.
  /// </summary>
  private bool onWordFoundForRush() {
    if(level.getTotalNumberOfWordsToFind() == wordsFound.Count) {
      return true;
    }
    bool wordFound = false;
    if(level.getTimeLimit() <= 0){
      foreach(BoardWordToFind wordToFind in words){
        if(!wordToFind.isFound() && !wordToFind.isHiddenWord()){
          wordToFind.setRushBlurLevel((float)getTotalNumberOfFoundWords()/(float)level.getTotalNumberOfWordsToFind());
          break;
        }
      }
    }else{
      // Timed: while a rush word is still active nothing new starts; otherwise a random unfound,
      // non-hidden panel starts its countdown with the full rush time or, once after a load, the
      // saved remaining time.
      bool foundWordLeft = false;
      foreach(BoardWordToFind wordToFind in words){
        if(wordToFind.isRushWordActive()){
          return false;
        }
        if(!wordToFind.isFound() && !wordToFind.isHiddenWord()){
          foundWordLeft = true;
        }
      }
      if(!foundWordLeft){
        return false;
      }
      while(!wordFound){
        int wordID = UnityEngine.Random.Range(0,words.Count);
        if(!words[wordID].isFound() && !words[wordID].isHiddenWord()){
          if(rushTimerInitial == 0){
            words[wordID].setRushTime(level.getTimeForRush());
          }else{
            words[wordID].setRushTime(rushTimerInitial);
            rushTimerInitial = 0;
          }
          wordFound = true;
        }
      }
      // Restarts the tick counter of saveRushWordForTimedLevels for the new word.
      saveRushTimerControl = 0;
    }
    return false;
  }
  //ARCADE
  private void onSetWordsForNonTimedArcade() {
    //pack all the words in the list that not have found yet
    List<BoardWordToFind> listWordsToFindForArcade = new List<BoardWordToFind>();
    // Gives the untimed arcade grid its dummy panels: existing ones are reused and more are added
    // until there are getTimeForArcade() of them. Each receives a random dictionary word that is
    // not a real word of the level, not already given to another dummy in this pass, and that
    // boardCreator.checkIfValid accepts against the current letters.
    foreach(BoardWordToFind wordToFind in words){
      if(wordToFind.isArcadeDummyWord()){
        listWordsToFindForArcade.Add(wordToFind);
      }
    }
    //add missing words to show
    if(listWordsToFindForArcade.Count < level.getTimeForArcade()){
      for(int i = listWordsToFindForArcade.Count; i<level.getTimeForArcade(); i++){
        BoardWordToFind wordToFind = new BoardWordToFind();
        words.Add(wordToFind);
        listWordsToFindForArcade.Add(wordToFind);
      }
    }
    //add the ones that we already have found
    List<string> wordsFoundAndNotFound = new List<string>(wordsNotFound);
    wordsFoundAndNotFound.AddRange(wordsFound);
    //some words from dictionary
    List<string> wordsFromDictionaryInLevel = GameManager.instance.levelGetWordsForALevelFromDictionary(level.getLevelID());
    foreach(BoardWordToFind wordToFind in listWordsToFindForArcade){
      string newWordString = wordsFromDictionaryInLevel[UnityEngine.Random.Range(0,wordsFromDictionaryInLevel.Count)];
      while(wordsFoundAndNotFound.Contains(newWordString) || !boardCreator.checkIfValid(boardCreator.getBoardInStringMatrix(), newWordString)){
        newWordString = wordsFromDictionaryInLevel[UnityEngine.Random.Range(0,wordsFromDictionaryInLevel.Count)];
      }
      wordsFoundAndNotFound.Add(newWordString);
      // Dummies created here use initialSetup with no position and true as the last argument,
      // where the placed words in createTheBoard pass false.
      if(wordToFind.isInitialized()){
        wordToFind.setValue(newWordString);
      }else{
        wordToFind.initialSetup(null, wordToFindPanelPrefab, newWordString, true);
      }
    }
  }
  /// <summary>
  /// Handles an arcade find; initialConfig is true for the call from onBeforeLevelStart, which
  /// skips adding time. Returns true once all words are found, otherwise false.
  /// </summary>
  private bool onWordFoundForArcade(bool initialConfig = false) {
    if(level.getTotalNumberOfWordsToFind() == getTotalNumberOfFoundWords()) {
      return true;
    }
    bool someWordNotUsed = false;
    foreach(BoardWordToFind wordToFind in words){
      // Timed: if an activated word is still unfound, the find adds time and nothing else changes.
      if(level.getTimeLimit() > 0){
        if(wordToFind.isArcadeWordActive() && !wordToFind.isFound()){
          if(!initialConfig){
            boardControllerPuzzle.addTimeForArcade();
          }
          return false;
        }
        if(!wordToFind.isFound() && !wordToFind.isHiddenWord()){
          someWordNotUsed = true;
        }
      }else{
        // Untimed: while any real, non-hidden word on this grid is unfound the level waits for it.
        if(!initialConfig){
          if(!wordToFind.isFound() && !wordToFind.isHiddenWord() && !wordToFind.isArcadeDummyWord()){
            return false;
          }
        }
      }
    }

    // Reaching here on an untimed level means every real word on the grid is found, so the next
    // grid is built.
    if(level.getTimeLimit() <= 0){
      resetTheBoardForArcade();
    }else{
      // Timed with no active word left: time is added and a random unfound, non-hidden word is
      // activated, provided one exists.
      if(!initialConfig){
        boardControllerPuzzle.addTimeForArcade();
      }
      if(!someWordNotUsed){
        return false;
      }
      bool wordFound = false;
      while(!wordFound){
        int wordID = UnityEngine.Random.Range(0,words.Count);
        if(!words[wordID].isFound() && !words[wordID].isHiddenWord()){
          words[wordID].setArcadeReady();
          wordFound = true;
        }
      }
    }
    return false;
  }

  //EXTRA FEATURES
  //DOUBLELETTER
  public void setUpDoubleLetters() {
    // Each non-empty ';'-separated entry places one double letter on a random cell that is neither
    // already double nor a "+" cell, so "3;7" places two, passing 3 and 7 to setupDoubleValue. An
    // entry that does not parse as an int uses 5 and the error is reported to Crashlytics.
    string[] doubleLetterPositions = level.getConfigOfDoubleLetters().Split(';');
    foreach (string entry in doubleLetterPositions) {
      if (entry==string.Empty) {
        continue;
      }
      int row = UnityEngine.Random.Range(0, level.getPX());
      int col = UnityEngine.Random.Range(0, level.getPY());
      while (board[row,col].isDoubleValue() || board[row,col].getOriginalValue() == "+" ) {
        row = UnityEngine.Random.Range(0, level.getPX());
        col = UnityEngine.Random.Range(0, level.getPY());
      }
      try{
        board[row,col].setupDoubleValue(int.Parse(entry) * 1f);
      }catch(System.Exception e){
        board[row,col].setupDoubleValue(5f);
        Fabric.Crashlytics.Crashlytics.RecordCustomException("boardDrawAndSwype", "setUpDoubleLetters", e.Message);
      }
    }
  }

  //HIDDENLETTER
  private void setUpHiddenLetters() {
    // Calls setUpHiddenLetters on each panel whose word is neither found nor a hidden word.
    foreach (BoardWordToFind wordToFind in words) {
      if (wordsFound.Contains(wordToFind.getValue()) ) {
        continue;
      }
      if (hiddenWords.Contains (wordToFind.getValue()) ) {
        continue;
      }
      wordToFind.setUpHiddenLetters();
    }
  }

  //JUMPINGROCKS
  private void setUpJumpingRocks(){

      // Creates one rock per ';'-separated entry, stopping at the first empty entry, on a random
      // cell that is not "+" and holds no rock. IDs run 0, 1, 2 in creation order, so
      // jumpingRocks[id] is the rock with that ID, which onJumpingRocksJump relies on.
      jumpingRocks = new List<BoardJumpingRock>();
      int jumpingRockID = 0;
      string[] jumpingRocksPositions = level.getConfigOfJumpingStaplers().Split(';');
      foreach (string entry in jumpingRocksPositions) {
        if (entry==string.Empty) {
          break;
        }
        bool jumpingRockCreated = false;
        while(!jumpingRockCreated){
          int row = UnityEngine.Random.Range(0, level.getPX());
          int col = UnityEngine.Random.Range(0, level.getPY());
          if(board[row,col].getValue() != "+" && !board[row,col].isJumpingRockInThisLetter()){
            GameObject jumpingRockGO = GameObject.Instantiate(jumpingStaplerPrefab);
            jumpingRockGO.transform.SetParent(boardArea.transform, false);
            BoardJumpingRock jumpingRock = jumpingRockGO.GetComponent(typeof(BoardJumpingRock)) as BoardJumpingRock;
            // The entry is parsed with int.Parse and handed to the rock's setUp together with this
            // controller.
            jumpingRock.setUp(jumpingRockID,int.Parse(entry),this);
            //resizing the jumping rock
            float propX = board[row,col].GetComponent<RectTransform>().sizeDelta.x/jumpingRock.GetComponent<RectTransform>().sizeDelta.x;
            float propY = board[row,col].GetComponent<RectTransform>().sizeDelta.y/jumpingRock.GetComponent<RectTransform>().sizeDelta.y;
            // Rocks only shrink to fit a cell, per axis: a 60x60 cell and an 80x60 rock give scale
            // (0.75, 1), while a rock smaller than the cell keeps its size.
            if(propX < 1.0f || propY < 1.0f){
              jumpingRock.GetComponent<RectTransform>().localScale = new Vector2(propX,propY);
            }
            jumpingRock.GetComponent<RectTransform>().localPosition = board[row,col].GetComponent<RectTransform>().localPosition;
            jumpingRock.setRow(row);
            jumpingRock.setCol(col);
            board[row,col].setJumpingRockID(jumpingRockID);
            jumpingRocks.Add(jumpingRock);
            jumpingRockID++;
            jumpingRockCreated = true;
          }
        }
      }

  }

  public void onJumpingRocksJump(int jumpingRockID){
    // Moves a rock to a random free cell. The target is chosen while the rock's current cell still
    // carries its ID, so the rock never lands on the cell it is leaving; the old marker is cleared
    // and the new cell marked afterwards.
    bool jumpingRockSetted = false;
    while(!jumpingRockSetted){
      int row = UnityEngine.Random.Range(0, level.getPX());
      int col = UnityEngine.Random.Range(0, level.getPY());
      if(board[row,col].getValue() != "+" && !board[row,col].isJumpingRockInThisLetter()){
        //clean letter
        for(int i=0; i<level.getPX();i++){
          for(int j=0; j<level.getPY();j++){
            if(board[i,j].getJumpingRockID() == jumpingRockID){
              board[i,j].resetJumpingRockID();
              // break leaves only the inner loop; the scan of the remaining columns goes on.
              break;
            }
          }
        }
        jumpingRocks[jumpingRockID].changePosition(board[row,col].GetComponent<RectTransform>().localPosition);
        jumpingRocks[jumpingRockID].setRow(row);
        jumpingRocks[jumpingRockID].setCol(col);
        board[row,col].setJumpingRockID(jumpingRockID);
        jumpingRockSetted = true;
      }
    }
  }

  /// <summary>
  /// Starts the Catchem effect on every rock; while that power-up is on, rock cells can be selected
  /// in letterSelected.
  /// </summary>
  public void jumpingRocksCatchemPowerUp(){
    if(jumpingRocks == null){
      return;
    }
    foreach(BoardJumpingRock jumpingRock in jumpingRocks){
      jumpingRock.catchemPowerUpStart();
    }
  }

  private void jumpingRocksStartTheJumpingRocks(){
    if(jumpingRocks == null){
      return;
    }
    foreach(BoardJumpingRock jumpingRock in jumpingRocks){
      jumpingRock.startTheJumpingRock();
    }
  }

  private void jumpingRocksSetPause(bool pauseParam){
    if(jumpingRocks == null){
      return;
    }
    foreach(BoardJumpingRock jumpingRock in jumpingRocks){
      jumpingRock.setPause(pauseParam);
    }
  }

  /// <summary>
  /// After the grid values are rewritten, sets each rock's ID again on the cell at its stored
  /// position.
  /// </summary>
  private void jumpingRocksSetRocksAfterShuffle(){
    if(jumpingRocks == null){
      return;
    }
    foreach(BoardJumpingRock jumpingRock in jumpingRocks){
      board[jumpingRock.getRow(),jumpingRock.getCol()].setJumpingRockID(jumpingRock.getJumpingRockID());
    }
  }

  //POWER UPS

  //Letter hint power up
  public BoardWordToFind getWordForLetterHintPowerUp(){
    // Picks the panel a letter hint targets. normalWord is true when some unfound word is not
    // hidden; when it is false only hidden words remain and one is picked at random.
    bool normalWord = false;
    foreach(string normalWordString in wordsNotFound){
      if(!hiddenWords.Contains(normalWordString)){
        normalWord = true;
        break;
      }
    }
    // Arcade prefers the first real unfound word on untimed levels or the active one on timed
    // levels; if nothing matches it falls through to the rules below.
    if(level.getTypeBoard() == Level.LevelType.arcade){
      if(normalWord){
        if(level.getTimeLimit() <= 0){
          foreach(BoardWordToFind boardWordToFind in words){
            if(!boardWordToFind.isArcadeDummyWord() && !boardWordToFind.isFound() && !boardWordToFind.isHiddenWord()){
              return boardWordToFind;
            }
          }
        }else{
          foreach(BoardWordToFind boardWordToFind in words){
            if(boardWordToFind.isArcadeWordActive() && !boardWordToFind.isFound() && !boardWordToFind.isHiddenWord()){
              return boardWordToFind;
            }
          }
        }
      }else{
        int indexWordNotFound = UnityEngine.Random.Range(0,wordsNotFound.Count);
        foreach(BoardWordToFind boardWordToFind in words){
          if(boardWordToFind.getValue() == wordsNotFound[indexWordNotFound]){
            return boardWordToFind;
          }
        }
      }
    }
    // Timed rush targets the active rush word.
    if(level.getTypeBoard() == Level.LevelType.rush && level.getTimeLimit() > 0){
      if(normalWord){
        foreach(BoardWordToFind boardWordToFind in words){
          if(boardWordToFind.isRushWordActive() && !boardWordToFind.isFound()){
            return boardWordToFind;
          }
        }
      }else{
        int indexWordNotFound = UnityEngine.Random.Range(0,wordsNotFound.Count);
        foreach(BoardWordToFind boardWordToFind in words){
          if(boardWordToFind.getValue() == wordsNotFound[indexWordNotFound]){
            return boardWordToFind;
          }
        }
      }
    }
    if(normalWord){
      int indexWordNotFound = UnityEngine.Random.Range(0,wordsNotFound.Count);
      // Redraws until the pick is not hidden; normalWord guarantees such a word exists.
      while(hiddenWords.Contains(wordsNotFound[indexWordNotFound])){
        indexWordNotFound = UnityEngine.Random.Range(0,wordsNotFound.Count);
      }
      foreach(BoardWordToFind boardWordToFind in words){
        if(boardWordToFind.getValue() == wordsNotFound[indexWordNotFound]){
          return boardWordToFind;
        }
      }
    }else{
      int indexWordNotFound = UnityEngine.Random.Range(0,wordsNotFound.Count);
      foreach(BoardWordToFind boardWordToFind in words){
        if(boardWordToFind.getValue() == wordsNotFound[indexWordNotFound]){
          return boardWordToFind;
        }
      }
    }
    // null when no panel matches the chosen word.
    return null;
  }

  public void activateLetterHintPowerUpInLetter(int row, int col){
    board[row,col].letterHintPowerUp();
  }

  public void deactivateLetterHintPowerUpInLetter(int row, int col){
    board[row,col].stopLetterHintPowerUpNow();
  }

  public bool isLetterHintPowerUpActiveInLetter(int row, int col){
    return board[row,col].isLetterHintActive();
  }

  //Word hint power up

  public string getWordForWordHintPowerUp(){
    // Any word still to find, hidden ones included, picked uniformly.
    int indexOfWord = UnityEngine.Random.Range(0,wordsNotFound.Count);
    return wordsNotFound[indexOfWord];
  }

  //Show up hint power up
  public bool isShowUpPowerPossible(){
    // Possible while some unfound, non-hidden panel exists; the activate and deactivate methods
    // below act on exactly that set.
    foreach(BoardWordToFind boardWordToFind in words){
      if(!boardWordToFind.isFound() && !boardWordToFind.isHiddenWord()){
        return true;
      }
    }
    return false;
  }

  public void activateShowUpPowerUp(){
    foreach(BoardWordToFind boardWordToFind in words){
      if(!boardWordToFind.isFound() && !boardWordToFind.isHiddenWord()){
        boardWordToFind.setWordPanelRealValue();
      }
    }
  }

  public void deactivateShowUpPowerUp(){
    foreach(BoardWordToFind boardWordToFind in words){
      if(!boardWordToFind.isFound() && !boardWordToFind.isHiddenWord()) {
        boardWordToFind.setWordPanelValueToShow();
      }
    }
  }

  //Ghostbuster power up
  public void ghostbusterPowerUp(){
    // Takes the same path as onResetGhost, including a new timed ghost on timed levels.
    onResetGhost();
  }

  //ON LEVEL METHODS

  public void onBeforeLevelStart(){
    // A new grid is generated only when no save exists for this level; a matching save was already
    // loaded by the constructor.
    if(!ZPlayerPrefs.HasKey("board_current_levelInformation") || level.getLevelID() != int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation"))) {
      createTheBoard();
    }
    if(level.getConfigOfJumpingStaplers() != "0"){
      // Rocks are placed at random cells on every start, new or loaded.
      setUpJumpingRocks();
    }
    // Timed modes get their first active element now: arcade activates a word without adding time,
    // ghost hides a first letter and rush starts a first word.
    switch(level.getTypeBoard()){
      case Level.LevelType.arcade:
        if(level.getTimeLimit() > 0){
          onWordFoundForArcade(true);
        }
        break;
      case Level.LevelType.ghost:
        if(level.getTimeLimit() > 0) {
          onSetLetterForTimedGhost();
        }
        break;
      case Level.LevelType.rush:
        if(level.getTimeLimit() > 0) {
          onWordFoundForRush();
        }
        break;
    }
    // Both areas stay hidden until onLevelStart.
    boardArea.SetActive(false);
    wordsArea.SetActive(false);
  }

  /// <summary>
  /// Starts the rocks and shows the grid and word list.
  /// </summary>
  public void onLevelStart(){
    if(level.getConfigOfJumpingStaplers() != "0"){
      jumpingRocksStartTheJumpingRocks();
    }
    boardArea.SetActive(true);
    wordsArea.SetActive(true);
  }

  /// <summary>
  /// Pausing freezes the rocks and hides both areas; onAfterLevelPaused reverses this and also
  /// cancels any half-done swipe.
  /// </summary>
  public void onBeforeLevelPaused(){
    if(level.getConfigOfJumpingStaplers() != "0"){
      jumpingRocksSetPause(true);
    }
    boardArea.SetActive(false);
    wordsArea.SetActive(false);
  }

  public void onAfterLevelPaused(){
    if(level.getConfigOfJumpingStaplers() != "0"){
      jumpingRocksSetPause(false);
    }
    boardArea.SetActive(true);
    wordsArea.SetActive(true);
    resetSelector();
  }

  public void onActivateBoardAndWordsAreas(){
    boardArea.SetActive(true);
    wordsArea.SetActive(true);
  }

  public void onDeactivateBoardAndWordsAreas(){
    boardArea.SetActive(false);
    wordsArea.SetActive(false);
  }

  /// <summary>
  /// Replaying drops the save, so the next start generates a new grid.
  /// </summary>
  public void onLevelReplay(){
    deleteSavedLevel();
  }

  public void onLevelExit(){
    // Time is saved only once a word is found, matching deleteWord, which starts saving at the
    // first find.
    if(wordsFound.Count > 0){
      saveTimeSpent(boardControllerPuzzle.getTimeSpentForLevel());
    }
  }

  /// <summary>
  /// Both events are static, so this must run before the controller is discarded or they keep
  /// calling into it.
  /// </summary>
  public void onLevelDestroy(){
    Timer.OnTimerTick -= saveTimer;
    BoardWordToFindElement.OnRushTimerTick -= saveRushWordForTimedLevels;
  }

  //SAVE LOAD LEVEL
  private void saveInitialConfig(){
    // Writes a complete save for the current level after removing a previous save of the same
    // level; deleteWord calls it at the first find and the reset methods before any find.
    if(ZPlayerPrefs.HasKey("board_current_levelInformation")){
      deleteSavedLevel();
    }
    saveLevelInformation();
    saveBoardGrid();
    saveWordsFoundAndNotFoundAndHiddenWords();
    saveTimeSpent(boardControllerPuzzle.getTimeSpentForLevel());
    saveMultipleBoardsConfig();
    if (level.getConfigOfDoubleLetters()!="0") {
      saveDoubleLetters();
    }
  }

  private void saveLevelInformation(){
    // Stored with five digits, so ID 42 becomes "00042".
    ZPlayerPrefs.SetString("board_current_levelInformation",level.getLevelID().ToString("00000"));
  }

  /// <summary>
  /// Stores the original value of every cell, ';'-terminated, in x then y order: a 2x2 grid is
  /// written (0,0);(0,1);(1,0);(1,1); and loadFromMemory reads it back in the same order.
  /// </summary>
  private void saveBoardGrid(){
    string gridMatrix = string.Empty;
    for (int i = 0; i < level.getPX(); i++) {

      for (int j = 0; j < level.getPY(); j++) {
        gridMatrix = gridMatrix + board[i,j].getOriginalValue() + ";";
      }
    }
    ZPlayerPrefs.SetString("board_current_boardGrid", gridMatrix);
  }

  /// <summary>
  /// Writes found and waiting words as ';'-terminated lists and hidden words as word_shownValue;
  /// entries, taking the shown value from the first panel with that word.
  /// </summary>
  public void saveWordsFoundAndNotFoundAndHiddenWords(){
    string joinedWordsFound = string.Empty;
    foreach(string word in wordsFound){
      joinedWordsFound = joinedWordsFound + word + ";";
    }
    string joinedWordsNotFound = string.Empty;
    foreach(string word in wordsNotFound){
      joinedWordsNotFound = joinedWordsNotFound + word + ";";
    }
    string joinedHiddenWords = string.Empty;
    foreach(string word in hiddenWords){
      foreach(BoardWordToFind wordToFind in words){
        if(wordToFind.getValue() == word){
          joinedHiddenWords = joinedHiddenWords + word + "_" + wordToFind.getValueToShow() + ";";
          break;
        }
      }
    }
    ZPlayerPrefs.SetString("board_current_wordsFound", joinedWordsFound);
    ZPlayerPrefs.SetString("board_current_wordsNotFound", joinedWordsNotFound);
    ZPlayerPrefs.SetString("board_current_hiddenWords", joinedHiddenWords);
  }

  private void saveSelectorWords(string wordToAdd) {
    // An empty argument clears the list; any other word is appended followed by ';'.
    if(wordToAdd == string.Empty){
      ZPlayerPrefs.SetString("board_current_wordsWithSelector", string.Empty);
    }else{
      ZPlayerPrefs.SetString("board_current_wordsWithSelector", ZPlayerPrefs.GetString("board_current_wordsWithSelector") + wordToAdd + ";");
    }
  }

  /// <summary>
  /// Setting the counter to the save period restarts it: the next timer write in saveTimer comes a
  /// full period later, just as it would from zero.
  /// </summary>
  private void saveTimeSpent(int timeSpent){
    ZPlayerPrefs.SetString("board_current_timeSpent", timeSpent.ToString());
    saveTimeLeftControl = GameManager.FRAMES_FOR_SAVING_TIMER;
  }

  /// <summary>
  /// Runs on every Timer tick; a negative time is stored as 0, and a value is written only every
  /// FRAMES_FOR_SAVING_TIMER ticks, e.g. on every 30th tick when that is 30.
  /// </summary>
  private void saveTimer(int timerTime){
      if(timerTime < 0){
        timerTime = 0;
      }
      saveTimeLeftControl++;
      if((saveTimeLeftControl % GameManager.FRAMES_FOR_SAVING_TIMER) == 0){
        saveTimeLeftControl = 0;
        ZPlayerPrefs.SetString("board_current_timer", timerTime.ToString());
      }
  }

  /// <summary>
  /// Writes the active rush word's time to board_current_rush_timed. A time of 0 is stored as 1
  /// because onWordFoundForRush treats a restored 0 as nothing saved and would give the word its
  /// full time again.
  /// </summary>
  private void saveRushWordForTimedLevels(int rushTimer){
      saveRushTimerControl++;
      if((saveRushTimerControl % GameManager.FRAMES_FOR_SAVING_TIMER / 2) == 0){
        saveRushTimerControl = 0;
        if(rushTimer == 0){
          ZPlayerPrefs.SetInt("board_current_rush_timed",1);
        }else{
          ZPlayerPrefs.SetInt("board_current_rush_timed",rushTimer);
        }
      }
  }

  /// <summary>
  /// Stores the hidden-cell count from onSetLetterForTimedGhost so a reload can re-hide that many.
  /// </summary>
  private void saveGhostWordForTimedLevels(int ghostLevel){
      ZPlayerPrefs.SetInt("board_current_ghost_timed",ghostLevel);
  }

  /// <summary>
  /// Queue entries joined with '_', trailing one included: [1, 1, 1] becomes "1_1_1_".
  /// </summary>
  private void saveMultipleBoardsConfig(){
    string joinedMultipleBoards = string.Empty;
    foreach(int number in multiBoardConfig){
      joinedMultipleBoards = joinedMultipleBoards + number.ToString() + "_";
    }
    ZPlayerPrefs.SetString("board_current_multiple_boards_config", joinedMultipleBoards);
  }

  /// <summary>
  /// One '_'-terminated record per double cell, x;y;value;timer, read back by
  /// loadLevelProcessInformation, which needs all four fields.
  /// </summary>
  private void saveDoubleLetters(){
    string theWholeDoubleLetter = string.Empty;
    for (int i = 0; i < level.getPX(); i++) {
      for (int j = 0; j < level.getPY(); j++) {
        if (board[i,j].isDoubleValue()) {
          theWholeDoubleLetter = theWholeDoubleLetter + i + ";" + j + ";" + board[i,j].getDoubleValue() + ";" + board[i,j].getDoubleValueTimer() + "_";
        }
      }
    }
    ZPlayerPrefs.SetString("board_current_doubleLetter",theWholeDoubleLetter);
  }

  /// <summary>
  /// Rebuilds the level from the save: grid, word lists, time spent, timer and board queue, then
  /// hands over to loadLevelProcessInformation. Any inconsistency returns false, and the
  /// constructor then deletes the save and reloads the scene.
  /// </summary>
  private bool loadFromMemory(){
    //checking levels
    int savedLevelID = int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation"));
    if(savedLevelID != level.getLevelID()){
      GameManager.instance.submitGoogleAnalytics(false, "error", "BoardControllerDrawAndSwipe", "Board loaded from memory not matching ID", 1);
      Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelLevelID", "board not matching level ID");
      return false;
    }
    string[] boardGrid = ZPlayerPrefs.GetString("board_current_boardGrid").Split(';');
    int boardGridCount = 0;
    for(int i=0; i < level.getPX(); i++){
      for(int j=0; j < level.getPY(); j++){
        board[i,j].setValue(boardGrid[boardGridCount]);
        boardGridCount++;
        // The saved string ends with ';', so Split yields PX*PY + 1 entries and a full grid does
        // not reach this test; a save with fewer cells fails here. For 2x2 there are 5 entries and
        // the last cell brings the count to 4.
        if(boardGridCount >= boardGrid.Length){
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelBoardGridElements", "errorBoardGridElements");
          return false;
        }
      }
    }
    //create the board
    boardCreator.loadBoardFromFile(board);
    //show board in screen
    drawBoard();
    //words found
    wordsFound.AddRange(ZPlayerPrefs.GetString("board_current_wordsFound").Split(';'));
    // Remove drops the single empty string left by the trailing ';'.
    wordsFound.Remove(string.Empty);
    wordsNotFound.AddRange(ZPlayerPrefs.GetString("board_current_wordsNotFound").Split(';'));
    wordsNotFound.Remove(string.Empty);
    // A save with no word left to find is rejected.
    if(wordsNotFound.Count <= 0){
      Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelWordsNotFoundNumber", "errorWordsNotFoundNumber");
      return false;
    }
    //timeSpent and timelimit
    if(ZPlayerPrefs.HasKey("board_current_timeSpent")){
      boardControllerPuzzle.setStartingTime(int.Parse(ZPlayerPrefs.GetString("board_current_timeSpent")));
    }
    if(ZPlayerPrefs.HasKey("board_current_timer")){
      boardControllerPuzzle.setTimerTime(int.Parse(ZPlayerPrefs.GetString("board_current_timer")));
    }
    //multiple boards
    if(ZPlayerPrefs.HasKey("board_current_multiple_boards_config")){
      // Saved entries are appended after the defaults configureMultipleBoards already added;
      // entries that fail to parse are reported and skipped.
      string[] boardsConfig = ZPlayerPrefs.GetString("board_current_multiple_boards_config").Split('_');
      foreach(string boardConfig in boardsConfig){
        try{
          if(boardConfig != string.Empty){
            multiBoardConfig.Add(int.Parse(boardConfig));
          }
        }catch(System.Exception e){
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadMultipleBoardsConfig", e.Message);
        }
      }
    }
    return loadLevelProcessInformation();
  }

  /// <summary>
  /// Finishes a load: boardCreator receives the board queue, panels are rebuilt for waiting and
  /// found words, then mode state, double letters and hidden letters are restored and the panels
  /// shuffled and drawn. Returns false when a waiting or selector word cannot be located on the
  /// grid or a double-letter record is short.
  /// </summary>
  private bool loadLevelProcessInformation() {
    boardCreator.boardGeneratorInitFromFile(multiBoardConfig);
    //adding the hiddenWords
    string[] hiddenWordsString = ZPlayerPrefs.GetString("board_current_hiddenWords").Split(';');
    foreach(string hiddenWordString in hiddenWordsString){
      // Each entry is word_shownValue; only the word part is needed here.
      string[] miniStringForHiddenWord = hiddenWordString.Split('_');
      if(miniStringForHiddenWord[0] != string.Empty){
        hiddenWords.Add(miniStringForHiddenWord[0]);
      }
    }
    //adding the words not found
    foreach(string word in wordsNotFound){
      BoardWordToFind wordObject = new BoardWordToFind();
      // Every waiting word must be located on the loaded grid.
      BoardCreator.WordPosition wordPosition = boardCreator.getWordPositionOfAWord(word);
      if(wordPosition == null){
        Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelFindingWordInBoardNotFound", "errorFindingWordInBoard");
        return false;
      }
      wordObject.initialSetupFromFile(wordPosition, wordToFindPanelPrefab);
      if(hiddenWords.Contains(word)){
        wordObject.setHiddenWord(true);
        //search if we have data to show when hidden
        foreach(string hiddenWordString in hiddenWordsString){
          string[] miniStringForHiddenWord = hiddenWordString.Split('_');
          if(miniStringForHiddenWord[0] == word && miniStringForHiddenWord.Length > 1){
            wordObject.setValueToShow(miniStringForHiddenWord[1]);
            break;
          }
        }
      }else{
        wordObject.setHiddenWord(false);
      }
      words.Add(wordObject);
    }
    //adding the wordsFound
    List<string> currentSelectorList = new List<string>(ZPlayerPrefs.GetString("board_current_wordsWithSelector").Split(';'));
    currentSelectorList.Remove(string.Empty);
    foreach(string word in wordsFound){
      BoardWordToFind wordObject = new BoardWordToFind();
      if(currentSelectorList.Contains(word)) {
        BoardCreator.WordPosition wordPosition = boardCreator.getWordPositionOfAWord(word);
        if(wordPosition == null){
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelFindingWordInBoardFound", "errorFindingWordInBoard");
          return false;
        }
        wordObject.initialSetupFromFile(wordPosition, wordToFindPanelPrefab);
        loadLevelSetSelector(word, wordObject.getInitialPositionRow(), wordObject.getInitialPositionCol(), wordObject.getFinalPositionRow(), wordObject.getFinalPositionCol());
      }else{//this case is the use of pickaxe or magnifying power up
        BoardCreator.WordPosition wordPositionFromFile = new BoardCreator.WordPosition(word, false, 0, 0);
        wordObject.initialSetupFromFile(wordPositionFromFile, wordToFindPanelPrefab);
      }
      wordObject.setFound(false);
      if(hiddenWords.Contains(word)){
        wordObject.setHiddenWord(true);
      }else{
        wordObject.setHiddenWord(false);
      }
      words.Add(wordObject);
    }
    if(level.getTypeBoard() == Level.LevelType.ghost){
      if (level.getTimeLimit() <= 0) {
        // Untimed ghost: the same number of cells is re-hidden at new random cells, the per-find
        // count times the finds so far, so 4 per find and 3 finds give 12.
        int numberOfChars = (level.getPX() * level.getPY()) * level.getTimeForGhost() / 100 / (level.getTotalNumberOfWordsToFind() + 1);
        if(numberOfChars < 1){
          numberOfChars = 1;
        }
        numberOfChars = numberOfChars * wordsFound.Count;
        while(numberOfChars > 0) {
          int row = UnityEngine.Random.Range(0, level.getPX());
          int col = UnityEngine.Random.Range(0, level.getPY());
          if(!board[row,col].isLetterHidden()){
            board[row,col].setGhostActive(0.1f);
            numberOfChars--;
          }
        }
      }else if(ZPlayerPrefs.HasKey("board_current_ghost_timed")){
        // Timed ghost: the saved count is kept for the first onSetLetterForTimedGhost call.
        ghostLevelInitial = ZPlayerPrefs.GetInt("board_current_ghost_timed");
      }
    }
    if(level.getTypeBoard() == Level.LevelType.arcade && level.getTimeLimit() <= 0){
      // Dummy words are drawn afresh for the loaded grid.
      onSetWordsForNonTimedArcade();
    }

    //doubleletter
    if (level.getConfigOfDoubleLetters()!="0") {
      List<string> doubleLettersListSaved = new List<string>(ZPlayerPrefs.GetString("board_current_doubleLetter").Split('_'));
      doubleLettersListSaved.Remove(string.Empty);
      foreach (string doubleLetterSaved in doubleLettersListSaved) {
        string[] doubleLetter = doubleLetterSaved.Split(';');
        if(doubleLetter.Length < 4){
          Fabric.Crashlytics.Crashlytics.RecordCustomException("BoardControllerDrawAndSwipe", "readErrorInLoadLevelDoubleLetters", "errorDoubleLetterArraySize");
          return false;
        }
        // Record x;y;value;timer: the value is passed as text and the timer as a float.
        board[int.Parse(doubleLetter[0]), int.Parse(doubleLetter[1])].setupDoubleValueFromFile(doubleLetter[2],  int.Parse(doubleLetter[3]) * 1f);
      }
    }

    //letter hidden
    if (level.getRatioOfHiddenLetters() > 0) {
      setUpHiddenLetters();
    }

    //reshuffle
    System.Random rng = new System.Random();
    // Same Fisher–Yates shuffle as createTheBoard, so the panel order after a load is drawn again
    // rather than restored.
    int n = words.Count;
    while (n > 1) {
      n--;
      int k = rng.Next(n + 1);
      BoardWordToFind value = words[k];
      words[k] = words[n];
      words[n] = value;
    }
    drawWords();
    //rush
    if(level.getTypeBoard() == Level.LevelType.rush){
      // Untimed rush: the blur of the next word follows found/total as in onWordFoundForRush;
      // timed rush keeps the saved time for the next onWordFoundForRush call.
      if(level.getTimeLimit() <= 0){
        foreach(BoardWordToFind wordToFind in words){
          if(!wordToFind.isFound() && !wordToFind.isHiddenWord()){
            wordToFind.setRushBlurLevel((float)wordsFound.Count/(float)level.getTotalNumberOfWordsToFind());
            break;
          }
        }
      }else if(ZPlayerPrefs.HasKey("board_current_rush_timed")){
        rushTimerInitial = ZPlayerPrefs.GetInt("board_current_rush_timed");
      }
    }
    return true;
  }

  /// <summary>
  /// Draws a finished bar for a found word restored from a save, from the word's stored start and
  /// end. Here the row value is the first board index, so a rise in row gets rotation 0, the angle
  /// lookForCombination gives a swipe along the first index; length is word.Length cells, with the
  /// same diagonal formula.
  /// </summary>
  private void loadLevelSetSelector(string word, int initialRow, int initialCol, int finalRow, int finalCol) {
    GameObject selectorLoadObject;
    float letterWidth = board[0,0].GetComponent<RectTransform>().sizeDelta.x;
    float letterHeight = board[0,0].GetComponent<RectTransform>().sizeDelta.y;
    float offsetForMovingSelector;
    if(letterWidth > letterHeight){
        offsetForMovingSelector = letterHeight/2;
    }
    else{
        offsetForMovingSelector = letterWidth/2;
    }
    selectorLoadObject = GameObject.Instantiate(selectorPrefab);
    selectorLoadObject.GetComponent<RectTransform>().sizeDelta = new Vector2(board[0,0].GetComponent<RectTransform>().sizeDelta.x, board[0,0].GetComponent<RectTransform>().sizeDelta.y);
    selectorLoadObject.transform.SetParent(selectorContainer.transform, false);
    selectorLoadObject.transform.localScale = new Vector2(1,1);
    selectorLoadObject.GetComponent<BoardControlSelector>().set_start_position(board[initialRow,initialCol].transform.localPosition.x, board[initialRow,initialCol].transform.localPosition.y);
    if (finalRow > initialRow && finalCol == initialCol) {
      selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(0);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(- offsetForMovingSelector , 0);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * letterWidth);
    }else if (finalRow < initialRow && finalCol == initialCol) {
      selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(180f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(+ offsetForMovingSelector , 0);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * letterWidth);
    }else if (finalRow == initialRow && finalCol < initialCol) {
      selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(90);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(0, - offsetForMovingSelector);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * letterHeight);
    }else if (finalRow == initialRow && finalCol > initialCol) {
      selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(270);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.8f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(0, + offsetForMovingSelector);
      selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * letterHeight);
    }else if (finalRow < initialRow && finalCol < initialCol) {
        selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(135f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(offsetForMovingSelector/1.5f, - offsetForMovingSelector/1.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
    }else if (finalRow > initialRow && finalCol > initialCol) {
        selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(315f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(- offsetForMovingSelector/1.5f, offsetForMovingSelector/1.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
    }else if (finalRow < initialRow && finalCol > initialCol) {
        selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(225f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(offsetForMovingSelector/1.5f, offsetForMovingSelector/1.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
    }else if (finalRow > initialRow && finalCol < initialCol) {
        selectorLoadObject.GetComponent<BoardControlSelector>().set_rotation(45f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_tam(1f, 0.7f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pivot(0, 0.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_adjust_pos(- offsetForMovingSelector/1.5f, - offsetForMovingSelector/1.5f);
        selectorLoadObject.GetComponent<BoardControlSelector>().set_long(word.Length * Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2)) - Mathf.Sqrt(Mathf.Pow(letterWidth,2) + Mathf.Pow(letterHeight,2))/3);
    }
    // Ends in the found state, the same call letterReleased makes for a valid word.
    selectorLoadObject.GetComponent<BoardControlSelector>().set_end_selector(true);
  }

  /// <summary>
  /// Removes the save only when it belongs to this level's ID; a save of another level is left in
  /// place.
  /// </summary>
  public void deleteSavedLevel(){
    if(!ZPlayerPrefs.HasKey("board_current_levelInformation")){
      return;
    }
    int savedLevelID = int.Parse(ZPlayerPrefs.GetString("board_current_levelInformation"));
    if(savedLevelID == level.getLevelID()){
      ZPlayerPrefs.DeleteKey("board_current_levelInformation");
      ZPlayerPrefs.DeleteKey("board_current_boardGrid");
      ZPlayerPrefs.DeleteKey("board_current_wordsFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsNotFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsWithSelector");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectID");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectWord");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectFound");
      ZPlayerPrefs.DeleteKey("board_current_timeSpent");
      ZPlayerPrefs.DeleteKey("board_current_timer");
      ZPlayerPrefs.DeleteKey("board_current_usedImages");
      ZPlayerPrefs.DeleteKey("board_current_difficulties");
      ZPlayerPrefs.DeleteKey("board_current_doubleLetter");
    }
  }

  /// <summary>
  /// Replaces any save with the fixed tutorial level: the grid and the words to find come from
  /// localized text keys, nothing is found yet and time spent is 0. The constructor's load step
  /// then reads it like any other save.
  /// </summary>
  private void loadLevelForNormalTutorial(){
    if(ZPlayerPrefs.HasKey("board_current_levelInformation")){
      ZPlayerPrefs.DeleteKey("board_current_levelInformation");
      ZPlayerPrefs.DeleteKey("board_current_boardGrid");
      ZPlayerPrefs.DeleteKey("board_current_wordsFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsNotFound");
      ZPlayerPrefs.DeleteKey("board_current_wordsWithSelector");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectID");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectWord");
      ZPlayerPrefs.DeleteKey("board_current_hiddenObjectFound");
      ZPlayerPrefs.DeleteKey("board_current_timeSpent");
      ZPlayerPrefs.DeleteKey("board_current_usedImages");
      ZPlayerPrefs.DeleteKey("board_current_difficulties");
      ZPlayerPrefs.DeleteKey("board_current_doubleLetter");
    }

    ZPlayerPrefs.SetString("board_current_levelInformation",level.getLevelID().ToString("00000"));
    ZPlayerPrefs.SetString("board_current_boardGrid",GameManager.instance.localeGetTextByKey("txt_tutorial_game_scene_normal_board_grid"));
    ZPlayerPrefs.SetString("board_current_wordsFound",string.Empty);
    ZPlayerPrefs.SetString("board_current_wordsNotFound",GameManager.instance.localeGetTextByKey("txt_tutorial_game_scene_normal_words"));
    ZPlayerPrefs.SetString("board_current_wordsWithSelector",string.Empty);
    ZPlayerPrefs.SetString("board_current_hiddenObjectID",string.Empty);
    ZPlayerPrefs.SetString("board_current_hiddenObjectWord","True");
    ZPlayerPrefs.SetString("board_current_hiddenObjectFound","True");
    ZPlayerPrefs.SetString("board_current_timeSpent","0");
    ZPlayerPrefs.SetString("board_current_usedImages",GameManager.instance.localeGetTextByKey("txt_tutorial_game_scene_normal_used_image"));
  }

  /// <summary>
  /// Each swiped letter plays the failed animation with even odds, since Random.Range(0, 2) on ints
  /// returns 0 or 1; the list is then cleared.
  /// </summary>
  public void letterFailedAnimation(){
    foreach(BoardLetter letter in getListOfSwyppedLetters()){
      int randNum = UnityEngine.Random.Range(0,2);
      if(randNum == 1){
        letter.animationLetterFailed();
      }
    }
    clearListOfSwyppedLetters();
  }

  /// <summary>
  /// Letters animate in swipe order, each 0.1 later than the one before, so a three-letter word
  /// uses 0, 0.1 and 0.2; the list is then cleared.
  /// </summary>
  public void letterFoundAnimation(){
    float delayCounter = 0;
    foreach(BoardLetter letter in getListOfSwyppedLetters()){
      letter.animationLetterFound(delayCounter*0.1f);
      delayCounter = delayCounter + 1;
    }
    clearListOfSwyppedLetters();
  }
}
