/*
 * Builds a word-search grid for a level: it draws candidate word sets from the level's dictionary,
 * places one set into a PX by PY grid by backtracking search, then fills the blanks with random
 * letters from the level alphabet. One of the init methods must run first; each clears the shared
 * lists and calls findWordsForBoard, which fills finalSolutionForCombinations with word sets whose
 * members share letters. createBoard then pops sets from that pool, places them through
 * boardGenerator and findSolutions, retries until enough letter crossings are reached, and uses
 * checkIfValid to reject fills where a word occurs more than once. The finished grid lives in
 * board and the placed words' cells in wordPositions; resetBoard rebuilds the grid for a given
 * word list while keeping shape cells.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Stores;
using Fabric.Crashlytics;

/// <summary>
/// Cells of board and the working grids hold one-character strings, with "_" for an empty cell and
/// "+" for a shape cell; x is the first index (0 to PX-1) and y the second.
/// </summary>
public class BoardCreator
{
	//Class constructor
	public BoardCreator (Level levelParam)
	{
		//Init Level to the class
		level = new Level (levelParam);
		//We load the vars that we want for the level
		//Px and Py levels
		PXForTheLevel = level.getPX ();
		PYForTheLevel = level.getPY ();
		boardInitialized = false;

		finalSolutionForCombinations = new List<List <string>>();
		partialSolutionForCombinations = new List<List <string>>();
		listOfUsedStartingIndexes = new List<int>();
		wordsUsedPerLevel = new List<string>();
		wordPositions = new List<WordPosition> ();

		// The grid holds nulls until createBoard, resetBoard or loadBoardFromFile writes it.
		board = new string[PXForTheLevel, PYForTheLevel];
	}

	/// <summary>
	/// Builds a board with as many words per set as the level asks to find: prepares the
	/// combination pool, draws sets until one has no repeated word, and returns false when the pool
	/// is empty or runs out.
	/// </summary>
	public bool boardGeneratorInit ()
	{
		multiBoardConfig = new List<int>();
		multiBoardConfig.Add (level.getTotalNumberOfWordsToFind ());

		finalSolutionForCombinations.Clear ();
		partialSolutionForCombinations.Clear ();
		listOfUsedStartingIndexes.Clear ();
		wordPositions.Clear ();

		findWordsForBoard ();
		// Zero means findWordsForBoard kept no word set, so there is nothing to place.
		if (totalCombinationsForABoard == 0) {
			return false;
		}

		words = getWordsForBoard ();
		// getWordsForBoard removes each set it returns, so this loop ends either on a set without
		// repeats or on null once the pool is empty.
		while (!isWordListValid() && words != null) {
			words = getWordsForBoard ();
		}

		if (words == null) {
			return false;
		}

		return createBoard ();
	}

	/// <summary>
	/// Same steps as the parameterless overload, but the number of words per set comes from the
	/// argument instead of the level.
	/// </summary>
	public bool boardGeneratorInit (int multiBoardConfigParam)
	{
		multiBoardConfig = new List<int>();
		multiBoardConfig.Add (multiBoardConfigParam);

		finalSolutionForCombinations.Clear ();
		partialSolutionForCombinations.Clear ();
		listOfUsedStartingIndexes.Clear ();
		wordPositions.Clear ();

		findWordsForBoard ();
		if (totalCombinationsForABoard == 0) {
			return false;
		}

		words = getWordsForBoard ();
		while (!isWordListValid() && words != null) {
			words = getWordsForBoard ();
		}

		if (words == null) {
			return false;
		}

		return createBoard ();
	}

	/// <summary>
	/// Prepares the combination pool without drawing a set or touching board; words is left as it
	/// was.
	/// </summary>
	public bool boardGeneratorInitFromFile ()
	{
		multiBoardConfig = new List<int>();
		multiBoardConfig.Add (level.getTotalNumberOfWordsToFind());

		finalSolutionForCombinations.Clear ();
		partialSolutionForCombinations.Clear ();
		listOfUsedStartingIndexes.Clear ();
		wordPositions.Clear ();

		findWordsForBoard ();
		if (totalCombinationsForABoard == 0) {
			return false;
		}

		return true;
	}

	public bool boardGeneratorInitFromFile (List<int> multiBoardConfigParam)
	{
		// Copied so that findWordsForBoard, which removes the first entry, leaves the caller's
		// list unchanged; in this method only that first entry sets the size of each word set.
		multiBoardConfig = new List<int>(multiBoardConfigParam);

		finalSolutionForCombinations.Clear ();
		partialSolutionForCombinations.Clear ();
		listOfUsedStartingIndexes.Clear ();
		wordPositions.Clear ();

		findWordsForBoard ();
		if (totalCombinationsForABoard == 0) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Places the current words and fills the grid, looping until a placement is complete and
	/// scores enough crossings, then adds the words to wordsUsedPerLevel so later pools skip them.
	/// It returns false when the pool runs out before any set can be placed.
	/// </summary>
	public bool createBoard ()
	{
		//Aux matrix for the new fortmation
		string[,] boardAux = new string[PXForTheLevel, PYForTheLevel];

		bool levelSuccessfullyCreated = false;

		// Fraction of words.Length required as total crossings; it starts at 0.6 and drops by
		// 0.005 after each failed pass. E.g. 8 words need globalScore >= 4.8, so at least 5
		// crossings at first, and the bar nears zero after about 120 failed passes.
		float scoreRatio = 0.6f;

		// boardFilled is a field and may be true from an earlier call, so
		// levelSuccessfullyCreated, which starts false, is what forces at least one pass.
		while (!boardFilled || !levelSuccessfullyCreated) {	
			wordPositions.Clear ();

			levelSuccessfullyCreated = false;

			for (int i = 0; i < PXForTheLevel; i++) {
				for (int j = 0; j < PYForTheLevel; j++) {
					// Shape cells from an earlier successful build are kept in both grids when
					// shapes are enabled; every other cell of board and boardAux is reset to "_".
					if (boardInitialized && level.getRatioOfShapes () > 0 && board[i, j] == "+") {
						boardAux [i, j] = "+";
					} else {
						board[i, j] = "_";
						boardAux[i, j] = "_";
					}
				}
			}
			globalScore = 0f;

			//Call the recurcive part
			float minScore = words.Length * 1.0f * scoreRatio;
			// boardGenerator writes the placed letters into both boardAux and board, records
			// wordPositions and adds each placement's crossings to globalScore.
			boardFilled = boardGenerator (0, boardAux, words);

			// A complete placement with too few crossings is retried with the same words against
			// the lowered bar.
			if (globalScore >= minScore && boardFilled) {
				levelSuccessfullyCreated = true;
			} else {
				scoreRatio -= 0.005f;
			}		

			// When this set could not be placed at all, a new set is drawn and the bar goes back
			// to 0.6.
			if (!boardFilled) {
				scoreRatio = 0.6f; 
				words = getWordsForBoard ();
				while (!isWordListValid() && words != null) {
					words = getWordsForBoard ();
				}
				if (words == null) {
					return false;
				}
			} else if (levelSuccessfullyCreated) {
				// Shapes are scattered only on the first successful build; on later builds the
				// kept "+" cells stand in their place.
				if (level.getRatioOfShapes () > 0 && !boardInitialized) {
					shapesInsertInBoard (boardAux);
				}

				// The random fill is done on a copy so a fill that repeats a word can be discarded
				// and redone from the unfilled boardAux.
				string[,] boardCopy = (string[,])boardAux.Clone ();
				boardFill (boardCopy);
				
				// Up to five checks; finalCheck becomes true if any non-empty word occurs more
				// than once in the filled copy. After a fifth failed check, the copy passed to
				// boardCopyToMainBoard is the fresh fill made in that iteration.
				for (int i = 0; i < 5; i++) {
					bool finalCheck = false;

					for (int j = 0; j < words.Length; j++) {
						if (words [j] != string.Empty && !checkIfValid (boardCopy, words [j])) {
							finalCheck = true;
						}
					}

					if (!finalCheck) {
						levelSuccessfullyCreated = true;
						// Setting i to 5 ends the retry loop.
						i = 5; 
					} else {
						boardCopy = (string[,])boardAux.Clone ();
						boardFill (boardCopy);
					}
				}

				// Only cells still "_" in board take the copy's values, so placed letters stay and
				// the fill letters and newly scattered "+" cells are added.
				boardCopyToMainBoard (boardCopy);
			}
		}

		//Check if the board was correctly filled
		if (boardFilled && levelSuccessfullyCreated) {
			// Marks the board as built so later createBoard calls keep its "+" cells and skip
			// shape insertion.
			boardInitialized = true;

			foreach (var item in words) {
				wordsUsedPerLevel.Add (item);
			}

			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Rebuilds the grid for the given words without drawing from the pool, with the same
	/// placement, crossing bar and fill checks as createBoard. It keeps existing "+" cells whenever
	/// shapes are enabled, scatters no new shapes and does not add the words to wordsUsedPerLevel.
	/// </summary>
	public bool resetBoard (string[] newWordsForGenerateBoard, string hiddenObjectParam)
	{    
		//Aux matrix for the new fortmation
		string[,] boardAux = new string[PXForTheLevel, PYForTheLevel];

		bool levelSuccessfullyCreated = false;

		float scoreRatio = 0.6f;
		words = newWordsForGenerateBoard;

		if( words.Length == 0 )
		{
			// An empty word array is reported to Crashlytics as a custom exception instead of
			// being placed.
			Crashlytics.RecordCustomException("boardCreator", "resetBoardError", "indexWordArrayIsNull");
			return false;
		}

		while (!boardFilled || !levelSuccessfullyCreated) {	
			wordPositions.Clear ();

			levelSuccessfullyCreated = false;

			for (int i = 0; i < PXForTheLevel; i++) {
				for (int j = 0; j < PYForTheLevel; j++) {
					if (level.getRatioOfShapes () > 0 && board[i, j] == "+") {
						boardAux [i, j] = "+";
					} else {
						board[i, j] = "_";
						boardAux[i, j] = "_";
					}
				}
			}
			globalScore = 0f;

			//Call the recurcive part
		
			float minScore = words.Length * 1.0f * scoreRatio;
			// Unlike createBoard, a failed placement draws no other words; the next pass retries
			// these same words.
			boardFilled = boardGenerator (0, boardAux, words);

			if (globalScore >= minScore && boardFilled) {
				levelSuccessfullyCreated = true;
			} else {
				scoreRatio -= 0.005f;
			}
									
			//Check if the board was correctly filled
			if (levelSuccessfullyCreated) {
				
				string[,] boardCopy = (string[,])boardAux.Clone ();
				boardFill (boardCopy);
				
				for (int i = 0; i < 5; i++) {
					bool finalCheck = false;

					for (int j = 0; j < words.Length; j++) {
						if (words [j] != string.Empty && !checkIfValid (boardCopy, words [j])) {
							finalCheck = true;
						}
					}

					if (!finalCheck) {
						levelSuccessfullyCreated = true;
						i = 5; 
					} else {
						boardCopy = (string[,])boardAux.Clone ();
						boardFill (boardCopy);
					}
				}

				boardCopyToMainBoard (boardCopy);
			}
		}

		if (boardFilled && levelSuccessfullyCreated) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Recursive backtracking: places words[index] at one of its candidate positions, recurses for
	/// the next word, and on failure tries another candidate. Letters reach board, wordPositions
	/// and globalScore only while the recursion returns true, from the last word back to the first,
	/// so wordPositions lists the words in reverse order. Returns false when every candidate of
	/// this word fails.
	/// </summary>
	private bool boardGenerator (int index, string[,] boardAux, string[] words)
	{	
		// Guards against an empty word array or an index past the end; the failure is logged to
		// Crashlytics.
		if (words.Length <= index) {
			Crashlytics.RecordCustomException("boardCreator", "boardGeneratorIndexError", "indexBiggerOrEqualThanWordsArray");
			return false;
		}	

		string tmpStr = words [index];

		int Posx, Posy;
		int crossings = 0;
		bool isInverted = false;

		string tmpWordInverted = string.Empty;

		// Reversed spelling, written when a candidate's direction is 4 to 7.
		for (int i = tmpStr.Length - 1; i >= 0; i--) {
			tmpWordInverted += tmpStr [i];
		}

		//Find posible solutions
		List<Solution> solutions = findSolutions (boardAux, tmpStr);

		// Sorts by crossing count, highest first, so candidates with crossings form a prefix of
		// the list.
		solutions.Sort(delegate(Solution x, Solution y)
			{
				//When we need to sort in a descent way we need to multiply by minus 1
				return ( -1 * x.getCrossing().CompareTo(y.getCrossing()) );
			}
		);

		// For the first word this stays 0, so it is placed uniformly at random among all
		// candidates.
		int iteratorForCrossings = 0;
		//count how many solutions has at least one crossing
		if ( index > 0 )
		{
			foreach(Solution itemSolution in solutions)
			{
				if(itemSolution.getCrossing() > 0)
				{
					iteratorForCrossings++;
				}
			}
		}

		while (solutions.Count > 0) {
			int solutionPos, dir;
			int randomIndex;

			// While crossing candidates remain, the pick is limited to the first
			// iteratorForCrossings entries; removing the pick and decrementing keeps the rest of
			// them in that prefix. E.g. 3 crossing among 10: picks come from [0,3), then [0,2),
			// then [0,1), then from all 7 left.
			if ( iteratorForCrossings > 0 )
			{
				//Priorize getting the solutions with a crossing
				randomIndex = iteratorForCrossings;
				iteratorForCrossings--;
			}
			else
			{
				//Priorize getting the solutions without crossing
				randomIndex = solutions.Count;
			}

			solutionPos = UnityEngine.Random.Range (0, randomIndex);

			//Check if the word needs to be reversed
			Solution tmpItem = solutions [solutionPos];
			dir = tmpItem.getDir ();
			Posx = tmpItem.getPx ();
			Posy = tmpItem.getPy ();
			crossings = tmpItem.getCrossing ();

			solutions.RemoveAt (solutionPos);

			// Directions 4 to 7 are the reversed word laid along directions 0 to 3, so dir is
			// folded to 0 to 3 and the reversed spelling is written.
			if (dir > 3) {
				dir -= 4;
				tmpStr = tmpWordInverted;
				isInverted = true;
			} else {
				// tmpStr is restored here because an earlier candidate in this loop may have set
				// it to the reversed spelling.
				tmpStr = words [index];
				isInverted = false;
			}

			//If its the last word to write, we check if it is valid and we exit the function
			if (index == words.Length - 1) {
				// Direction 0 steps x, 1 steps y, 2 steps both up, 3 steps x up and y down;
				// findSolutions has already kept each path inside the grid and over empty or
				// matching cells.
				if (dir == 0) {
					int tmpX = Posx;
					int iter = 0;
					while (tmpX < tmpStr.Length + Posx) {
						if (iter == 0) {
							WordPosition wordPos;
							// For a reversed word, WordPosition reverses tmpStr back, so its value
							// is the word as listed while its coordinates run from the word's last
							// letter.
							if (isInverted)
								wordPos = new WordPosition (tmpStr, true, tmpX, Posy);
							else
								wordPos = new WordPosition (tmpStr, false, tmpX, Posy);
							wordPositions.Add (wordPos);
						} else {
							wordPositions [wordPositions.Count - 1].setPosition (tmpX, Posy);
						}

						board [tmpX, Posy] = tmpStr [iter].ToString ();

						tmpX++;
						iter++;
					}
				} else if (dir == 1) {
					int tmpY = Posy;
					int iter = 0;
					while (tmpY < tmpStr.Length + Posy) {
						if (iter == 0) {
							WordPosition wordPos;
							if (isInverted)
								wordPos = new WordPosition (tmpStr, true, Posx, tmpY);
							else
								wordPos = new WordPosition (tmpStr, false, Posx, tmpY);
							wordPositions.Add (wordPos);
						} else {
							wordPositions [wordPositions.Count - 1].setPosition (Posx, tmpY);
						}

						board [Posx, tmpY] = tmpStr [iter].ToString ();

						tmpY++;
						iter++;
					}
				} else if (dir == 2) {
					int tmpX = Posx;
					int tmpY = Posy;
					int iter = 0;
					while (tmpX < tmpStr.Length + Posx) {
						if (iter == 0) {
							WordPosition wordPos;
							if (isInverted)
								wordPos = new WordPosition (tmpStr, true, tmpX, tmpY);
							else
								wordPos = new WordPosition (tmpStr, false, tmpX, tmpY);
							wordPositions.Add (wordPos);
						} else {
							wordPositions [wordPositions.Count - 1].setPosition (tmpX, tmpY);
						}

						board [tmpX, tmpY] = tmpStr [iter].ToString ();

						tmpX++;
						tmpY++;
						iter++;
					}
				} else if (dir == 3) {
					int tmpX = Posx;
					int tmpY = Posy;
					int iter = 0;
					while (tmpX < tmpStr.Length + Posx) {
						if (iter == 0) {
							WordPosition wordPos;
							if (isInverted)
								wordPos = new WordPosition (tmpStr, true, tmpX, tmpY);
							else
								wordPos = new WordPosition (tmpStr, false, tmpX, tmpY);
							wordPositions.Add (wordPos);
						} else {
							wordPositions [wordPositions.Count - 1].setPosition (tmpX, tmpY);
						}
						board [tmpX, tmpY] = tmpStr [iter].ToString ();
						tmpX++;
						tmpY--;
						iter++;
					}
				}
					
				// The last word also goes into boardAux, the grid that createBoard then fills and
				// checks.
				writeInBoardAux (boardAux, dir, Posx, Posy, tmpStr);
				globalScore += crossings;
				return true;
			} else {
				//Else write the word and call itself again to get the next word to write in the board          

				//Calls the function to update the boardAux with the current tmpStr to calculate the next solution with it, passing the matrix that we want to update, the direction of the word, position where to start writing
				boardFilled = boardGenerator (index + 1, writeInBoardAux (boardAux, dir, Posx, Posy, tmpStr), words);

				// The word is written to board only after all later words succeeded, so board gets
				// letters only from the successful path.
				if (boardFilled) {
					//Writting method
					if (dir == 0) {
						int tmpX = Posx;
						int iter = 0;
						while (tmpX < tmpStr.Length + Posx) {

							if (iter == 0) {
								WordPosition wordPos;
								if (isInverted)
									wordPos = new WordPosition (tmpStr, true, tmpX, Posy);
								else
									wordPos = new WordPosition (tmpStr, false, tmpX, Posy);
								wordPositions.Add (wordPos);
							} else {
								wordPositions [wordPositions.Count - 1].setPosition (tmpX, Posy);
							}
							board [tmpX, Posy] = tmpStr [iter].ToString ();
							tmpX++;
							iter++;
						}
					} else if (dir == 1) {
						int tmpY = Posy;
						int iter = 0;
						while (tmpY < tmpStr.Length + Posy) {
							if (iter == 0) {
								WordPosition wordPos;
								if (isInverted)
									wordPos = new WordPosition (tmpStr, true, Posx, tmpY);
								else
									wordPos = new WordPosition (tmpStr, false, Posx, tmpY);
								wordPositions.Add (wordPos);
							} else {
								wordPositions [wordPositions.Count - 1].setPosition (Posx, tmpY);
							}
							board [Posx, tmpY] = tmpStr [iter].ToString ();
							tmpY++;
							iter++;
						}
					} else if (dir == 2) {
						int tmpX = Posx;
						int tmpY = Posy;
						int iter = 0;
						while (tmpX < tmpStr.Length + Posx) {
							if (iter == 0) {
								WordPosition wordPos;
								if (isInverted)
									wordPos = new WordPosition (tmpStr, true, tmpX, tmpY);
								else
									wordPos = new WordPosition (tmpStr, false, tmpX, tmpY);
								wordPositions.Add (wordPos);
							} else {
								wordPositions [wordPositions.Count - 1].setPosition (tmpX, tmpY);
							}
							board [tmpX, tmpY] = tmpStr [iter].ToString ();
							tmpX++;
							tmpY++;
							iter++;
						}
					} else if (dir == 3) {
						int tmpX = Posx;
						int tmpY = Posy;
						int iter = 0;
						while (tmpX < tmpStr.Length + Posx) {
							if (iter == 0) {
								WordPosition wordPos;
								if (isInverted)
									wordPos = new WordPosition (tmpStr, true, tmpX, tmpY);
								else
									wordPos = new WordPosition (tmpStr, false, tmpX, tmpY);
								wordPositions.Add (wordPos);
							} else {
								wordPositions [wordPositions.Count - 1].setPosition (tmpX, tmpY);
							}
							board [tmpX, tmpY] = tmpStr [iter].ToString ();
							tmpX++;
							tmpY--;
							iter++;
						}
					}

					globalScore += crossings;

					return true;
				}
			}
		}

		// All candidates failed; the caller moves on to its own next candidate.
		return false;
	}

	//Return the matrix update to find the next valid position
	private string[,] writeInBoardAux (string[,] boardAux, int dir, int Posx, int Posy, string wordInBoard)
	{			
		// Writes into the passed array itself, with the same direction stepping as boardGenerator,
		// and returns that same reference for the recursive call.
		string[,] tmpboardAux = boardAux;
		if (dir == 0) {
			int tmpX = Posx;
			int iter = 0;
			while (tmpX < wordInBoard.Length + Posx) {
				tmpboardAux [tmpX, Posy] = wordInBoard [iter].ToString ();
				tmpX++;
				iter++;
			}
		} else if (dir == 1) {
			int tmpY = Posy;
			int iter = 0;
			while (tmpY < wordInBoard.Length + Posy) {
				tmpboardAux [Posx, tmpY] = wordInBoard [iter].ToString ();
				tmpY++;
				iter++;
			}
		} else if (dir == 2) {
			int tmpX = Posx;
			int tmpY = Posy;
			int iter = 0;
			while (tmpX < wordInBoard.Length + Posx) {
				tmpboardAux [tmpX, tmpY] = wordInBoard [iter].ToString ();
				tmpX++;
				tmpY++;
				iter++;
			}
		} else if (dir == 3) {
			int tmpX = Posx;
			int tmpY = Posy;
			int iter = 0;
			while (tmpX < wordInBoard.Length + Posx) {
				tmpboardAux [tmpX, tmpY] = wordInBoard [iter].ToString ();
				tmpX++;
				tmpY--;
				iter++;
			}
		}

		return tmpboardAux;
	}
		
	/// <summary>
	/// Counts occurrences of word in all eight reading directions of a filled grid, whatever the
	/// level's direction mask, and returns false as soon as more than one is found; zero or one
	/// occurrence gives true.
	/// </summary>
	public bool checkIfValid (string[,] boardAux, string word)
	{
		int totalEquals = 0;

		//Check if it's a palindrome if so the word appears twice
		string tmpWordInverted = string.Empty;

		for (int i = word.Length - 1; i >= 0; i--) {
			tmpWordInverted += word [i];
		}

		// A palindrome is matched by both the forward and the reversed scan of the same cells, so
		// starting at -1 lets one placement count as 1. E.g. "ABA" placed once: forward scan gives
		// 0, reversed scan gives 1.
		if (word == tmpWordInverted) {
			totalEquals = -1;
		}
									
		//Look for postitons where they match in every direction
		for (int i = 0; i < 8; i++) {

			// Directions i and i+4 scan the same lines, the second with the reversed spelling, so
			// each occurrence of a non-palindrome is counted once.
			if (i == 0 || i == 4) {
				//Horizontal
				for (int j = 0; j <= PXForTheLevel - word.Length; j++) {
					for (int k = 0; k < PYForTheLevel; k++) {
						int cont = 0;
						if (i == 0) {
							while (cont < word.Length && word [cont].ToString () == boardAux [j + cont, k]) {
								cont++;
							}

							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						} else {
							while (cont < word.Length && tmpWordInverted [cont].ToString () == boardAux [j + cont, k]) {
								cont++;
							}
							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						}
					}
				}
			}

			if (i == 1 || i == 5) {
				//Vertical
				for (int j = 0; j < PXForTheLevel; j++) {
					for (int k = 0; k <= PYForTheLevel - word.Length; k++) {
						int cont = 0;
						if (i == 1) {
							while (cont < word.Length && word [cont].ToString () == boardAux [j, k + cont]) {
								cont++;
							}

							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						} else {
							while (cont < word.Length && tmpWordInverted [cont].ToString () == boardAux [j, k + cont]) {
								cont++;
							}
							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						}
					}
				}
			}

			if (i == 2 || i == 6) {
				//From up right
				for (int j = 0; j <= PXForTheLevel - word.Length; j++) {
					for (int k = 0; k <= PYForTheLevel - word.Length; k++) {
						int cont = 0;
						if (i == 2) {
							while (cont < word.Length && word [cont].ToString () == boardAux [j + cont, k + cont]) {
								cont++;
							}
							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						} else {
							while (cont < word.Length && tmpWordInverted [cont].ToString () == boardAux [j + cont, k + cont]) {
								cont++;
							}
							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						}
					}
				}
			}

			// Anti-diagonal scan: x falls and y rises per letter, with x starting at len-1 so j -
			// cont never goes below 0.
			if (i == 3 || i == 7) {
				//From down right
				for (int j = word.Length - 1; j < PXForTheLevel; j++) {
					for (int k = 0; k <= PYForTheLevel - word.Length; k++) {
						int cont = 0;
						if (i == 3) {
							while (cont < word.Length && word [cont].ToString () == boardAux [j - cont, k + cont]) {
								cont++;
							}
							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						} else {
							while (cont < word.Length && tmpWordInverted [cont].ToString () == boardAux [j - cont, k + cont]) {
								cont++;
							}
							if (cont == word.Length) {
								totalEquals++;
								if (totalEquals > 1) {
									return false;                                                                        
								}
							}
						}
					}
				}
			}
		}

		return true;
	}
	
	/// <summary>
	/// Lists every placement of word allowed by the level's direction mask: a path is kept when
	/// each cell is "_" or already holds the same letter, and each matching cell counts as a
	/// crossing, while "+" cells block the path. Each Solution stores direction 0 to 7, start x,
	/// start y and crossings.
	/// </summary>
	private List<Solution> findSolutions (string[,] boardAux, string word)
	{
		List<Solution> solutions = new List<Solution> ();

		bool possible = true;

		//Levels directions is the mask to show what directions can we try to find solutions to this level
		string directionsForLevel = level.getDirections ();

		//We save the reversed version of our word in case we need to look for it
		string tmpWordInverted = string.Empty;

		for (int i = word.Length - 1; i >= 0; i--) {
			tmpWordInverted += word [i];
		}

		// Mask position i enables direction i when it holds '1'; positions 4 to 7 are the reversed
		// forms of 0 to 3.
		for (int i = 0; i < directionsForLevel.Length; i++) {

			if (directionsForLevel [i] == '1') {
				// Once switched, word stays reversed for all later i, all of which are above 3.
				if (i > 3)
					word = tmpWordInverted;

				if (i == 0 || i == 4) {
					//Horizontal
					for (int j = 0; j <= this.PXForTheLevel - word.Length; j++) {
						for (int k = 0; k < this.PYForTheLevel; k++) {
							int checkPosition = 0;
							int crossings = 0;
							possible = true;
							while (checkPosition < word.Length && possible) {
								if (word [checkPosition].ToString () == boardAux [j + checkPosition, k]) {
									crossings++;
								} else {
									if (boardAux [j + checkPosition, k] != "_") {
										possible = false;    
									}
								}
								checkPosition++;
							}

							if (possible) {
								solutions.Add (new Solution (i, j, k, crossings));
							}
						}
					}
				}

				if (i == 1 || i == 5) {
					//Vertical
					for (int j = 0; j < this.PXForTheLevel; j++) {
						for (int k = 0; k <= this.PYForTheLevel - word.Length; k++) {
							int checkPosition = 0;
							int crossings = 0;
							possible = true;
							while (checkPosition < word.Length && possible) {
								if (word [checkPosition].ToString () == boardAux [j, k + checkPosition]) {
									crossings++;
								} else {
									if (boardAux [j, k + checkPosition] != "_") {
										possible = false;    
									}
								}
								checkPosition++;
							}

							if (possible) {
								solutions.Add (new Solution (i, j, k, crossings));
							}
						}
					}
				}

				if (i == 2 || i == 6) {
					//For diagonal
					for (int j = 0; j <= this.PXForTheLevel - word.Length; j++) {
						for (int k = 0; k <= this.PYForTheLevel - word.Length; k++) {
							int checkPosition = 0;
							int crossings = 0;
							possible = true;
							while (checkPosition < word.Length && possible) {
								if (word [checkPosition].ToString () == boardAux [j + checkPosition, k + checkPosition]) {
									crossings++;
								} else {
									if (boardAux [j + checkPosition, k + checkPosition] != "_") {
										possible = false;    
									}
								}
								checkPosition++;
							}
							if (possible) {
								solutions.Add (new Solution (i, j, k, crossings));
							}
						}
					}
				}
				if (i == 3 || i == 7) {
					//Diagonal from down right
					for (int j = 0; j <= this.PXForTheLevel - word.Length; j++) {
						// Start y is at least len-1 so the path, which lowers y by one per letter,
						// ends at y >= 0.
						for (int k = word.Length - 1; k < this.PYForTheLevel; k++) {
							int checkPosition = 0;
							int crossings = 0;
							possible = true;
							while (checkPosition < word.Length && possible) {
								if (word [checkPosition].ToString () == boardAux [j + checkPosition, k - checkPosition]) {
									crossings++;
								} else {
									if (boardAux [j + checkPosition, k - checkPosition] != "_") {
										possible = false;    
									}
								}
								checkPosition++;
							}
							if (possible) {
								solutions.Add (new Solution (i, j, k, crossings));
							}
						}
					}
				}
			}
		}

		return solutions;
	}

	/// <summary>
	/// Refills partialSolutionForCombinations from a shuffled copy of the level dictionary minus
	/// words already used, then appends those sets to finalSolutionForCombinations and records the
	/// pool size.
	/// </summary>
	private void findWordsForBoard ()
	{
		// Takes and removes the first config entry as the number of words per set.
		int wordsForFirstCombination = multiBoardConfig [0];
		multiBoardConfig.RemoveAt (0);

		partialSolutionForCombinations.Clear ();

		// Copied into a new list, so the removals and shuffle below act on this copy.
		List<string> tmpFullDictionary = new List<string>(GameManager.instance.levelGetWordsForALevelFromDictionary (level.getLevelID ()));

		foreach( var item in wordsUsedPerLevel )
		{
			tmpFullDictionary.RemoveAll(delegate(string word)
			{
				return word == item;
			});
		}

		//Permutation of the dictionary to get more random combinations for boards
		int size = tmpFullDictionary.Count;
		System.Random random = new System.Random ();

		// Fisher-Yates shuffle: each step swaps position size with a random index in [0, size].
		while (size > 1) {
			size--;
			int index = random.Next (size + 1);
			string tmp = tmpFullDictionary [index];
			tmpFullDictionary [index] = tmpFullDictionary [size];
			tmpFullDictionary [size] = tmp;
		}

		// Only a debug event is raised here; generation goes on with the smaller dictionary.
		if( tmpFullDictionary.Count < level.getTotalNumberOfWordsToFind() )
		{
			GameManager.instance.debugEvents ("Error: no enough words for the level");
		}

		// Combinations are built from the slice returned by getSubsetOfDictionary, which is the
		// whole list when the count of combinations would be small.
		getCombinationsForWordList (getSubsetOfDictionary (tmpFullDictionary, wordsForFirstCombination), wordsForFirstCombination, 0, new string[wordsForFirstCombination]);

		finalSolutionForCombinations.AddRange (partialSolutionForCombinations);

		// This count is not lowered as getWordsForBoard removes sets; getWordsForBoard also checks
		// the list's own Count.
		totalCombinationsForABoard = finalSolutionForCombinations.Count;
	}

	/// <summary>
	/// Removes and returns a random set from the pool, so no set is drawn twice; null once the pool
	/// is empty.
	/// </summary>
	private string[] getWordsForBoard ()
	{
		if (totalCombinationsForABoard == 0 || finalSolutionForCombinations.Count == 0) {
			return null;
		}    

		int indexRandom = UnityEngine.Random.Range (0, finalSolutionForCombinations.Count);
		List<string> solutionComb = new List<string> (finalSolutionForCombinations [indexRandom]);
		finalSolutionForCombinations.RemoveAt (indexRandom);
		return solutionComb.ToArray ();
	}

	//Fill blank spaces with random characters from the level Alphabet
	private void boardFill (string[,] boardAux)
	{
		// A random alphabet index is drawn for every cell, but only "_" cells take it; "+" cells
		// and placed letters stay.
		int tmpIndexForLetterInAlphabet;
		string alphabetFromLevel = GameManager.instance.levelGetAlphabetForLevel (level.getLevelID ());
		for (int i = 0; i < level.getPX(); i++) {
			for (int j = 0; j < level.getPY(); j++) {
				tmpIndexForLetterInAlphabet = UnityEngine.Random.Range (0, alphabetFromLevel.Length);
				if (boardAux [i, j] == "_" && boardAux [i, j] != "+") {
					boardAux [i, j] = alphabetFromLevel [tmpIndexForLetterInAlphabet].ToString ();
				}
			}
		}
	}

	//Copies the board with the elements of other board
	private void boardCopyToMainBoard (string[,] boardAux)
	{
		for (int i = 0; i < level.getPX(); i++) {
			for (int j = 0; j < level.getPY (); j++) {
				// Cells already holding placed letters or kept "+" are left as they are.
				if (board [i, j] == "_") {
					board [i, j] = boardAux [i, j];
				}
			}
		}
	}

	/// <summary>
	/// Clears all "+" cells and boardInitialized, so the next createBoard resets every cell and
	/// scatters new shapes.
	/// </summary>
	public void resetShapePositions ()
	{
		for (int i = 0; i < level.getPX();  i++) {
			for (int j = 0; j < level.getPY();  j++) {
				if (board [i, j] == "+") {
					board [i, j] = "_";
				}
			}			
		}

		boardInitialized = false;
	}

	//Take a subset of the dictionary to obtain different combinations of words for the grid in the level that we are playing
	private string[] getSubsetOfDictionary (List<string> fullDictionary, int numOfWordsFromDictionary)
	{
		// Returns the whole list when calculateNumberOfCombinations gives 0, otherwise a run of
		// that many words from a random start, wrapping past the end. E.g. 20 words, run of 13,
		// start 15: items 15 to 19, then 0 to 7.
		string[] resultDictionary;

		// The returned value is a number of words (or 0), not a number of combinations.
		int numberOfCombinations = calculateNumberOfCombinations (fullDictionary.Count, numOfWordsFromDictionary);

		if (numberOfCombinations == 0) {
			resultDictionary = fullDictionary.ToArray();
		} else {
			int startingIndex = UnityEngine.Random.Range (0, fullDictionary.Count);

			// Start indices recorded since the last init method are skipped.
			while (listOfUsedStartingIndexes.Contains (startingIndex)) {
				startingIndex = UnityEngine.Random.Range (0, fullDictionary.Count);
			}

			if (startingIndex + numberOfCombinations >= fullDictionary.Count) {
				List<string> tmpDictionary = new List<string> ();
	            
				tmpDictionary.AddRange (fullDictionary.GetRange (startingIndex, fullDictionary.Count - startingIndex));    
				tmpDictionary.AddRange (fullDictionary.GetRange (0, (numberOfCombinations - (fullDictionary.Count - startingIndex))));

				resultDictionary = tmpDictionary.ToArray();
			} else {
				resultDictionary = fullDictionary.GetRange (startingIndex, numberOfCombinations).ToArray ();
			}

			listOfUsedStartingIndexes.Add (startingIndex);
		}

		return resultDictionary;
	}

	//Method to get the Cn,r combinations based on a word list, used to check the different combinations of words
	private void getCombinationsForWordList (string[] arr, int len, int startPosition, string[] result)
	{
		// Enumerates the len-word combinations of arr in index order; a finished combination is
		// kept only if at least result.Length/2 (integer division) of its word pairs share a
		// letter. E.g. 6 words: 3 of the 15 pairs must share one. Recursion stops branching once
		// more than 5000 sets are stored.
		if (len == 0) {
			int pairsWithCommonLetters = 0;
			for (int i = 0; i < result.Length - 1; i++) {
				for (int j = i + 1; j < result.Length; j++) {
					if (CommonCharacters (result [i], result [j]) > 0) {
						pairsWithCommonLetters++;
					}
					// Counting stops as soon as the threshold is met; with one word the threshold
					// is 0 and every set is kept.
					if (pairsWithCommonLetters >= result.Length / 2) {
						break;
					}
				}
				if (pairsWithCommonLetters >= result.Length / 2) {
					break;
				}
			}
			if (pairsWithCommonLetters >= result.Length / 2) {
				partialSolutionForCombinations.Add (new List<string> ());
				foreach (string item in result) {
					partialSolutionForCombinations [partialSolutionForCombinations.Count - 1].Add (item);
				}
			}
			return;
		}

		if (partialSolutionForCombinations.Count > 5000) {
			return;
		}

		for (var i = startPosition; i <= arr.Length - len; i++) {

			if (partialSolutionForCombinations.Count > 5000) {
				return;
			}
			
			// result.Length - len is the slot for this depth, 0 for the first word and so on;
			// passing i + 1 keeps indices increasing, so no set repeats in another order.
			result [result.Length - len] = arr [i];
			getCombinationsForWordList (arr, len - 1, i + 1, result);
		}
	}

	/// <summary>
	/// Computes C(n, r) as n!/(n-r)! divided by r!, e.g. n=20, r=5: 20*19*18*17*16 = 1860480,
	/// divided by 120 gives 15504. Below 2500 it returns 0, meaning use the whole dictionary.
	/// </summary>
	private int calculateNumberOfCombinations (int numberOfElementsInDictionary, int numberOfMembersNeeded)
	{
		//Specific formula to get the number of combinations used to return the number of different groups that we can have of numberOfMembersNeeded members taken from the global array.
		//Based on the formula: n! / r! * (n-r)!
		long numOfCombinations = quickFactorial (numberOfElementsInDictionary, numberOfElementsInDictionary - numberOfMembersNeeded) / factorial (numberOfMembersNeeded);

		//Handle cases where there are too little combinations, in that case it will return 0
		if (numOfCombinations < 2500) {
			return 0;
		}

		//If there are too many combinations we reduce the number of elements used for the combinations
		int numberOfElementsForCombinations = numberOfElementsInDictionary;

		// Lowers n until C(n, r) is at most 1500 and returns that n. E.g. r=5: 19 gives 11628,
		// down to 14 giving 2002 and 13 giving 1287, so 13 is returned.
		while (numOfCombinations > 1500) {
			numberOfElementsForCombinations--;
			numOfCombinations = quickFactorial (numberOfElementsForCombinations, numberOfElementsForCombinations - numberOfMembersNeeded) / factorial (numberOfMembersNeeded);
		}

		return numberOfElementsForCombinations;
	}

	//factorial function for optimization
	private long factorial (int number)
	{
		// Values 1 to 10 come from the table; larger inputs keep multiplying from 10!.
		switch (number) {
		case 1:
			return 1;
		case 2:
			return 2;
		case 3:
			return 6;
		case 4:
			return 24;
		case 5:
			return 120;
		case 6:
			return 720;
		case 7:
			return 5040;
		case 8:
			return 40320;
		case 9:
			return 362880;
		case 10:
			return 3628800;
		default:
			long value = 3628800;
			for (int i = 11; i <= number; i++) {
				value *= i;
			}
			return value;
		}
	}

	/// <summary>
	/// Product of the integers finalNumber+1 through startNumber, i.e. startNumber!/finalNumber!; 1
	/// when finalNumber &gt;= startNumber.
	/// </summary>
	private long quickFactorial (int startNumber, int finalNumber)
	{
		long result = 1;
		for (int i = finalNumber + 1; i <= startNumber; i++) {
			result *= i;
		}
		return result;
	}

	/// <summary>
	/// Counts letters of s1 that can each be matched to a different, not yet matched position in
	/// s2, ignoring case. E.g. "apple" and "paper" give 4: a, p, p and e match, l does not.
	/// </summary>
	public int CommonCharacters (string s1, string s2)
	{
		var used = new bool [s2.Length];
		int count = 0;
		s1 = s1.ToLowerInvariant ();
		s2 = s2.ToLowerInvariant ();
		for (int i = 0; i < s1.Length; i++) {
			for (int j = 0; j < s2.Length; j++) {
				if (s1 [i] == s2 [j] && !used [j]) {
					used [j] = true;
					count++;
					break;
				}
			}
		}
		return count;       
	}

	/// <summary>
	/// False when words is null or any entry appears more than once; each entry is compared with
	/// every entry including itself, so a count above 1 means a repeat.
	/// </summary>
	public bool isWordListValid ()
	{
		string tmp = string.Empty;
		int total = 0;
		int cont = 0;
		if (words == null) {
			return false;
		}

		for (; cont < words.Length; cont++) {
			tmp = words [cont];
			total = 0;
			foreach (string w in words) {
				if (tmp == w) {
					total++;
				}
			}

			if (total > 1) {
				return false;
			}
		}

		return true;
	}

	//Method for the cases where we need to put the little icons with clues randomly in the board
	private void shapesInsertInBoard (string[,] boardAux)
	{
		// Marks random empty cells of boardAux as "+" up to the number from getRatioOfShapes,
		// capped by the count of empty cells so the random search can always finish.
		int shapesCreated = 0;
		int totalGridSpaces = 0;

		for (int i = 0; i < PXForTheLevel; i++) {
			for (int j = 0; j < PYForTheLevel; j++) {
				if (boardAux [i, j] == "_") {
					totalGridSpaces++;
				}
			}
		}

		if ( totalGridSpaces > level.getRatioOfShapes () ) {
			totalGridSpaces = level.getRatioOfShapes ();
		}

		while (shapesCreated < totalGridSpaces) {
			int PxRand = UnityEngine.Random.Range (0, level.getPX ());
			int PyRand = UnityEngine.Random.Range (0, level.getPY ());

			if (boardAux [PxRand, PyRand] == "_") {
				boardAux [PxRand, PyRand] = "+";
				shapesCreated++;
			}
		}
	}

	// *******************************
	// ** Getters and setters ********
	// *******************************

	public string[,] getBoardInStringMatrix ()
	{
		// Returns the internal array itself, so callers see later changes and their writes change
		// this board.
		return board;
	}

	public List<WordPosition> getListOfWordPositions ()
	{
		// Returns the internal list, which each build pass clears and refills.
		return wordPositions;
	}

	public void loadBoardFromFile (BoardLetter[,] boardAux)
	{
		// boardAux must cover at least PX by PY cells.
		for (int i = 0; i < PXForTheLevel; i++) {
			for (int j = 0; j < PYForTheLevel; j++) {
				board [i, j] = boardAux [i, j].getValue ();
			}
		}
	}

	/// <summary>
	/// Scans cells in x-then-y order for the word's first letter and tries eight directions from
	/// each, returning the first full match with all its cells, or null. A test like i -
	/// word.Length &gt;= -1 means the last letter's index i - (len-1) is at least 0. Left, up,
	/// up-left and down-left matches set inverted to true.
	/// </summary>
	public WordPosition getWordPositionOfAWord (string word)
	{
		WordPosition wordPos = null;

		for ( int i = 0; i < PXForTheLevel; i++ ) {
			for ( int j = 0; j < PYForTheLevel; j++ ) {
				if ( board [i, j] == word [0].ToString () )
				{//right
					bool isWord = false;
					if ( word.Length + i <= PXForTheLevel ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i + k, j] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, false, i, j);
						for (int k = 1; k < word.Length; k++) {
							wordPos.setPosition (i + k, j);
						}
						return wordPos;
					}

					//left
					if ( i - word.Length >= -1 ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i - k, j] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, true, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i - k, j);
						}
						return wordPos;
					}

					//down
					if ( word.Length + j <= PYForTheLevel ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i, j + k] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, false, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i, j + k);
						}
						return wordPos;
					}
					//up
					if ( j - word.Length >= -1 ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i, j - k] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, true, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i, j - k);
						}
						return wordPos;
					}

					//diag right to down
					if ( word.Length + j <= PYForTheLevel && word.Length + i <= PXForTheLevel ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i + k, j + k] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, false, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i + k, j + k);
						}
						return wordPos;
					}

					//diag left to up
					if ( j - word.Length >= -1 && i - word.Length >= -1 ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i - k, j - k] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, true, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i - k, j - k);
						}
						return wordPos;
					}

					//diag right to up
					if ( j - word.Length >= -1 && word.Length + i <= PXForTheLevel ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i + k, j - k] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, false, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i + k, j - k);
						}
						return wordPos;
					}

					//diag left to down
					if ( word.Length + j <= PYForTheLevel && i - word.Length >= -1 ) {
						isWord = true;
						for ( int k = 1; k < word.Length; k++ ) {
							if ( board [i - k, j + k] != word [k].ToString () ) {
								isWord = false;
								break;
							}
						}
					}

					if ( isWord ) {
						wordPos = new WordPosition (word, true, i, j);
						for ( int k = 1; k < word.Length; k++ ) {
							wordPos.setPosition (i - k, j + k);
						}
						return wordPos;
					}

				}

			}
		}

		return null;
	}


	// *******************************
	// ** VARIABLES ******************
	// *******************************
	List<List<string>> finalSolutionForCombinations;
	/// <summary>
	/// Sets from one findWordsForBoard run before they are appended to
	/// finalSolutionForCombinations, the pool createBoard draws from, removing each drawn set.
	/// </summary>
	List<List<string>> partialSolutionForCombinations;
	/// <summary>
	/// Start indices used by getSubsetOfDictionary since the last init method.
	/// </summary>
	List<int> listOfUsedStartingIndexes;
	/// <summary>
	/// Every word of every successful createBoard; findWordsForBoard removes these from the
	/// dictionary, and nothing in this class clears the list.
	/// </summary>
	List<string> wordsUsedPerLevel;
	/// <summary>
	/// Pool size right after findWordsForBoard; zero makes the init methods return false.
	/// </summary>
	int totalCombinationsForABoard;

	Level level;
	/// <summary>
	/// Finished grid, also written letter by letter by boardGenerator during a build.
	/// </summary>
	string[,] board;

	/// <summary>
	/// True after a successful createBoard until resetShapePositions; decides whether "+" cells
	/// survive a rebuild and whether new shapes are scattered.
	/// </summary>
	bool boardInitialized;

	/// <summary>
	/// Current word set being placed.
	/// </summary>
	string[] words;

	List<WordPosition> wordPositions;
	/// <summary>
	/// Words per set; findWordsForBoard consumes the first entry.
	/// </summary>
	List<int> multiBoardConfig;

	private int PXForTheLevel;
	private int PYForTheLevel;
	/// <summary>
	/// Sum of crossings along the successful placement path, compared against the bar in
	/// createBoard and resetBoard.
	/// </summary>
	private float globalScore;

	/// <summary>
	/// Result of the last boardGenerator call at any depth; the loops read the value assigned at
	/// the top-level call.
	/// </summary>
	private bool boardFilled = false;

	// *******************************
	// ** CLASSES ********************
	// *******************************

	public class WordPosition
	{
		/// <summary>
		/// With inverted set, the first constructor stores valueParam reversed, while the second
		/// stores valueParam as given and copies the list; setPosition appends cells after the
		/// first.
		/// </summary>
		private string value;
		private bool inverted;
		private List<coordinates> position;
		public struct coordinates
		{
			public int px;
			public int py;
		}

		public WordPosition (string valueParam, bool invertedParam, int pxParam, int pyParam)
		{
			inverted = invertedParam;

			if (inverted) {
				char[] array = valueParam.ToCharArray ();
				Array.Reverse (array);
				value = new string (array);
			} else {
				value = valueParam;
			}

			position = new List<coordinates> ();
			coordinates coordinate;
			coordinate.px = pxParam;
			coordinate.py = pyParam;
			position.Add (coordinate);
		}

		public WordPosition (string valueParam, bool invertedParam, List<coordinates> positionsParam)
		{
			value = valueParam;
			inverted = invertedParam;
			position = new List<coordinates> (positionsParam);
		}

		public void setPosition (int pxParam, int pyParam)
		{
			coordinates coordinate;
			coordinate.px = pxParam;
			coordinate.py = pyParam;
			position.Add (coordinate);
		}

		public string getValue ()
		{
			return value;
		}

		public bool getInverted ()
		{
			return inverted;
		}

		public List<coordinates> getPosition ()
		{
			return position;
		}
	}

	/// <summary>
	/// One candidate placement from findSolutions: direction 0 to 7 (4 to 7 mean the reversed
	/// word), start x, start y, and how many letters it shares with letters already on the grid.
	/// </summary>
	private class Solution
	{
		public Solution (int d, int x, int y, int cross)
		{
			this.dir = d;
			this.Px = x;
			this.Py = y;
			this.crossing = cross;
		}

		private void setDir (int dirAux)
		{
			this.dir = dirAux;
		}

		public int getDir ()
		{
			return this.dir;
		}

		private void setPx (int PxAux)
		{
			this.Px = PxAux;
		}

		public int getPx ()
		{
			return this.Px;
		}

		private void setPy (int PyAux)
		{
			this.Py = PyAux;
		}

		public int getPy ()
		{
			return this.Py;
		}

		public int getCrossing ()
		{
			return this.crossing;
		}

		private int dir, Px, Py, crossing;
	}
}
