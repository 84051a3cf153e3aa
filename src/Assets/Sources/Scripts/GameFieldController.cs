/*
 * Runs the puzzle board: a 24 by 24 grid of cells built from one template, a generated starting
 * layout, animated merging of groups, and an undo/redo history kept in one flat snapshot table.
 * Start clones the cells, links each one to its neighbours, and registers JoinGroup as the
 * callback cells use to request a merge. A merge blocks input and runs shrink passes over every
 * cell. CheckStat then scores the board, and the result display calls back into JoinGroupSequence2
 * to save the new state and unblock input. itsOperationFlag gates start, navigation and wheel
 * input.
 */
using UnityEngine;
using System;
using System.Collections;

public class GameFieldController : MonoBehaviour {
	[SerializeField]
	private NumberDisplay	itsLoopCountDisplay;

	[SerializeField]
	private ResultDisplay	itsResultDisplay;

	[SerializeField]
	private UiButtonSwitcher	itsTopButton;

	[SerializeField]
	private UiButtonSwitcher	itsPrevButton;

	[SerializeField]
	private UiButtonSwitcher	itsNextButton;

	[SerializeField]
	private UiButtonSwitcher	itsLastButton;

	/// <summary>
	/// There is one controller per cell, and index p maps to x = p % 24, y = p / 24.
	/// </summary>
	private GameCellController[]	itsGameCell = new GameCellController[576];

	/// <summary>
	/// Holds the board history as 144 snapshots of 576 cell statuses, with snapshot g occupying
	/// indices g*576 to g*576+575.
	/// </summary>
	private (byte, byte, byte)[]	itsGameTable = new (byte, byte, byte)[82944];

	private GameObject	itsClickShield;

	/// <summary>
	/// itsUndoPoint is the snapshot shown now and itsUndoLast is the newest one saved; snapshot 0
	/// is the generated puzzle.
	/// </summary>
	private int	itsUndoPoint;

	private int	itsUndoLast;

	private bool	itsOperationFlag;


	private void Awake ()
	{
		GetComponent <MouseWheelInput> ().SetDelegate (MouseWheel);
	}

	private void Start ()
	{
		Transform	aTransform;
		Transform	cellHub;
		GameObject	gameCell;
		GameObject	tempCell;
		string	prefix;
		GameCellController[]	theNeighbor;
		int	x, y, p;

		aTransform = transform;

		cellHub = aTransform.Find ("CellHub");

		// The template cell itself becomes cell 0, so only cells 1 to 575 are cloned.
		gameCell = cellHub.Find ("GameCell").gameObject;
		prefix = gameCell.name + "_";
		itsClickShield = aTransform.Find ("ClickShield").gameObject;

		gameCell.name = prefix + "0000";
		itsGameCell [0] = gameCell.GetComponent <GameCellController> ();
		for (p = 1; p < 576; p++) {
			x = p % 24;
			y = p / 24;
			tempCell = Instantiate (gameCell, cellHub);
			tempCell.transform.localPosition = new Vector3 (x, y, 0.0f);
			// Each name is the prefix plus two-digit x and y; for example, p = 50 is x 2, y 2 and
			// gets the suffix 0202.
			tempCell.name = prefix + x.ToString ("D2") + y.ToString ("D2");
			itsGameCell [p] = tempCell.GetComponent <GameCellController> ();
		}

		GameCellController.SetupClass (JoinGroup);

		// Builds a fresh array for each cell, so no two cells share one, in the order index +24,
		// +1, -24, -1. A negative index marks a missing edge neighbour and becomes null.
		void	MakeNeighbor (int theIndex0, int theIndex1, int theIndex2, int theIndex3)
		{
			theNeighbor = new GameCellController[4];
			theNeighbor [0] = theIndex0 < 0 ? null : itsGameCell [theIndex0];
			theNeighbor [1] = theIndex1 < 0 ? null : itsGameCell [theIndex1];
			theNeighbor [2] = theIndex2 < 0 ? null : itsGameCell [theIndex2];
			theNeighbor [3] = theIndex3 < 0 ? null : itsGameCell [theIndex3];
		}

		for (y = 1; y < 23; y++) {
			for (x = 1; x < 23; x++) {
				p = y * 24 + x;
				MakeNeighbor (p + 24, p + 1, p - 24, p - 1);
				itsGameCell [p].Setup (p, theNeighbor);
			}
		}

		// Row 0 has no -24 neighbour and row 23 (indices 552 to 575) has no +24 neighbour; the
		// four corners are handled after the column loop.
		for (x = 1; x < 23; x++) {
			p = x;
			MakeNeighbor (p + 24, p + 1, -1, p - 1);
			itsGameCell [p].Setup (p, theNeighbor);

			p = 552 + x;
			MakeNeighbor (-1, p + 1, p - 24, p - 1);
			itsGameCell [p].Setup (p, theNeighbor);
		}

		// Column 0 has no -1 neighbour and column 23 has no +1 neighbour.
		for (y = 1; y < 23; y++) {
			p = y * 24;
			MakeNeighbor (p + 24, p + 1, p - 24, -1);
			itsGameCell [p].Setup (p, theNeighbor);

			p = y * 24 + 23;
			MakeNeighbor (p + 24, -1, p - 24, p - 1);
			itsGameCell [p].Setup (p, theNeighbor);
		}

		p = 0;
		MakeNeighbor (p + 24, p + 1, -1, -1);
		itsGameCell [p].Setup (p, theNeighbor);

		p = 23;
		MakeNeighbor (p + 24, -1, -1, p - 1);
		itsGameCell [p].Setup (p, theNeighbor);

		p = 552;
		MakeNeighbor (-1, p + 1, p - 24, -1);
		itsGameCell [p].Setup (p, theNeighbor);

		p = 575;
		MakeNeighbor (-1, -1, p - 24, p - 1);
		itsGameCell [p].Setup (p, theNeighbor);

		// Statuses are set on all cells before any JoinTest runs, which is the same order SetField
		// keeps.
		for (p = 0; p < 576; p++) {
			itsGameCell [p].SetStatus ((0, 0, 4));
		}
		for (p = 0; p < 576; p++) {
			itsGameCell [p].JoinTest ();
		}

		GameStart ();
		CheckStat (false);
	}

	public void	SetOperationAvail (bool theValue)
	{
		itsOperationFlag = theValue;
	}

	public void	CommandStart ()
	{
		if (itsOperationFlag)
			StartCoroutine (StartSequence ());
	}

	/// <summary>
	/// Clears the board, waits 0.25 s, then generates and shows a new puzzle with the result and
	/// counter reset.
	/// </summary>
	private IEnumerator	StartSequence ()
	{
		itsResultDisplay.SetResult (-1);
		itsLoopCountDisplay.ResetValue ();

		ClearField ();
		yield return new WaitForSeconds (delay:0.25f);

		GameStart ();
		CheckStat (false);
	}

	private void	GameStart ()
	{
		MakeQuestion ();

		// A new puzzle discards all history, since both pointers return to snapshot 0, which
		// MakeQuestion has just written.
		itsUndoPoint = 0;
		itsUndoLast = 0;

		SetNavButton ();
		SetField (0);
	}

	/// <summary>
	/// Writes snapshot 0 as a 12 by 12 grid of colours, expanding each coarse square into a 2 by 2
	/// block of fine cells.
	/// </summary>
	private void	MakeQuestion ()
	{
		byte[]	initialColor = new byte[144];
		byte[]	startType = { 5, 3, 7, 1 };
		int		goalColor;

		// Splits the rectangle at random until every piece is 1 by 1, then colours each square by
		// how many splits led to it.
		void	MakeQuestionSub (int theLeft, int theTop, int theWidth, int theHeight, int theDepth)
		{
			int		cutOffset;

			if (1 < theWidth) {
				if (1 < theHeight) {
					// The chance of cutting across the width is 0.04 * (12.5 + width - height),
					// which gives 0.5 for a square, 0.9 for 12 by 2 and 0.1 for 2 by 12, so the
					// longer side tends to be cut.
					if (UnityEngine.Random.value <
						0.04f * (12.5f + (theWidth - theHeight))) {
						// Range excludes its upper bound, so the cut falls between 1 and width - 1
						// and both halves are non-empty.
						cutOffset = (2 < theWidth) ?
							UnityEngine.Random.Range (1, theWidth) : 1;
						MakeQuestionSub (theLeft, theTop, cutOffset, theHeight, theDepth + 1);
						MakeQuestionSub (theLeft + cutOffset, theTop, theWidth - cutOffset, theHeight, theDepth + 1);
					} else {
						cutOffset = (2 < theHeight) ?
							UnityEngine.Random.Range (1, theHeight) : 1;
						MakeQuestionSub (theLeft, theTop, theWidth, cutOffset, theDepth + 1);
						MakeQuestionSub (theLeft, theTop + cutOffset, theWidth, theHeight - cutOffset, theDepth + 1);
					}
				} else {
					cutOffset = (2 < theWidth) ?
						UnityEngine.Random.Range (1, theWidth) : 1;
					MakeQuestionSub (theLeft, theTop, cutOffset, theHeight, theDepth + 1);
					MakeQuestionSub (theLeft + cutOffset, theTop, theWidth - cutOffset, theHeight, theDepth + 1);
				}
			} else {
				if (1 < theHeight) {
					cutOffset = (2 < theHeight) ?
						UnityEngine.Random.Range (1, theHeight) : 1;
					MakeQuestionSub (theLeft, theTop, theWidth, cutOffset, theDepth + 1);
					MakeQuestionSub (theLeft, theTop + cutOffset, theWidth, theHeight - cutOffset, theDepth + 1);
				} else {
					// The colour steps back by one per split depth, modulo 6. Adding 150, a
					// multiple of 6, keeps the value non-negative without changing the result. For
					// example, goal 2 at depth 5 gives 147 % 6 = 3.
					initialColor [theTop * 12 + theLeft] =
						(byte) ((goalColor - theDepth + 150) % 6);
				}
			}
		}

		// Every square is overwritten afterwards, because the leaves of the recursion cover the
		// whole 12 by 12 grid.
		Array.Fill (initialColor, (byte) 255);
		goalColor = UnityEngine.Random.Range (0, 6);
		MakeQuestionSub (0, 0, 12, 12, 0);

		for (int aRow = 0; aRow < 12; aRow++) {
			for (int aCol = 0; aCol < 12; aCol++) {
				int	z = aRow * 12 + aCol;
				int	x, y;

				for (y = 0; y < 2; y++) {
					for (x = 0; x < 2; x++) {
						// For example, aRow 1, aCol 2, y 1, x 0 gives p = 3*24 + 4 = 76, group z =
						// 14 and type startType[2] = 7.
						int		p = (aRow * 2 + y) * 24 + aCol * 2 + x;
						itsGameTable [p] = (startType [y * 2 + x],
							(byte) z, initialColor [z]);
					}
				}
			}
		}
	}

	private void	ClearField ()
	{
		for (int p = 0; p < 576; p++) {
			itsGameCell [p].ResetCell ();
		}
	}

	/// <summary>
	/// Cells call this through SetupClass. It blocks input, shows the click shield, and starts the
	/// merge with the smaller group id first.
	/// </summary>
	private void	JoinGroup (int theGroup1, int theGroup2)
	{
		itsOperationFlag = false;
		itsClickShield.SetActive (true);
		AudioClipPlayer.PlayLoop ();

		if (theGroup1 < theGroup2)
			StartCoroutine (JoinGroupSequence (theGroup1, theGroup2));
		else
			StartCoroutine (JoinGroupSequence (theGroup2, theGroup1));
	}

	private IEnumerator	JoinGroupSequence (int theGroup1, int theGroup2)
	{
		bool	theTestFlag = true;

		// After a 0.1 s pause every cell applies the merge. Shrinking then repeats every 0.05 s
		// until no cell's LoopShrink2 reports a change.
		yield return new WaitForSeconds (delay:0.1f);
		for (int p = 0; p < 576; p++) {
			itsGameCell [p].JoinGroup (theGroup1, theGroup2);
		}

		while (theTestFlag) {
			yield return new WaitForSeconds (delay:0.05f);

			theTestFlag = false;

			// LoopShrink1 runs on all cells before any LoopShrink2, so each step's second phase
			// starts only after the first phase has finished everywhere.
			for (int p = 0; p < 576; p++) {
				itsGameCell [p].LoopShrink1 ();
			}
			for (int p = 0; p < 576; p++) {
				if (itsGameCell [p].LoopShrink2 ())
					theTestFlag = true;
			}
		}
		for (int p = 0; p < 576; p++) {
			itsGameCell [p].JoinTest ();
		}
		CheckStat (true);
	}

	/// <summary>
	/// Runs only as the result display's callback after a merge. Saving at the new point sets
	/// itsUndoLast to it, which drops any redo history beyond it.
	/// </summary>
	private IEnumerator	JoinGroupSequence2 ()
	{
		itsUndoPoint++;
		itsUndoLast = itsUndoPoint;

		SaveField (itsUndoPoint);
		SetNavButton ();

		yield return null;

		itsClickShield.SetActive (false);
		itsOperationFlag = true;
	}

	/// <summary>
	/// Counts the distinct values of each cell's second stat and sums the third. The result is 0
	/// when the sum is zero and one value remains, 1 when the sum is zero with several values, and
	/// -1 otherwise.
	/// </summary>
	private void	CheckStat (bool theJoinFlag)
	{
		int[]	reachArray = new int[144];
		(int, int, int)	theStat;
		int	theLoopLength;
		int	theLoopReach;
		int	theTotalReach;

		theLoopLength = 0;
		theLoopReach = 0;
		theTotalReach = 0;

		Array.Fill (reachArray, 0);
		for (int p = 0; p < 576; p++) {
			theStat = itsGameCell [p].GetStat ();
			theLoopLength += theStat.Item1;
			// Item2 indexes a 144-entry array, so it must lie in 0 to 143.
			reachArray [theStat.Item2]++;
			theTotalReach += theStat.Item3;
		}
		for (int p = 0; p < 144; p++) {
			if (0 < reachArray [p])
				theLoopReach++;
		}
		itsLoopCountDisplay.SetValue (theLoopReach);

		if (theTotalReach == 0) { 
			if (theLoopReach == 1) {
				// After a merge the display gets a callback that finishes it through
				// JoinGroupSequence2; without that callback, input would stay blocked.
				if (theJoinFlag) {
					itsResultDisplay.SetResult (0, () => StartCoroutine (JoinGroupSequence2 ()));
				} else {
					itsResultDisplay.SetResult (0);
				}
			} else {
				if (theJoinFlag) {
					itsResultDisplay.SetResult (1, () => StartCoroutine (JoinGroupSequence2 ()));
				} else {
					itsResultDisplay.SetResult (1);
				}
			}
		} else {
			if (theJoinFlag) {
				itsResultDisplay.SetResult (-1, () => StartCoroutine (JoinGroupSequence2 ()));
			} else {
				itsResultDisplay.SetResult (-1);
			}
		}
	}

	/// <summary>
	/// Copies snapshot theGeneration onto the cells, then reruns JoinTest on all of them.
	/// </summary>
	private void	SetField (int theGeneration)
	{
		int	p0 = theGeneration * 576;

		for (int p = 0; p < 576; p++) {
			itsGameCell [p].SetStatus (itsGameTable [p + p0]);
		}
		for (int p = 0; p < 576; p++) {
			itsGameCell [p].JoinTest ();
		}
	}

	private void	SaveField (int theGeneration)
	{
		int	p0 = theGeneration * 576;

		for (int p = 0; p < 576; p++) {
			itsGameTable [p + p0] = itsGameCell [p].GetStatus ();
		}
	}

	public void	NavTop ()
	{
		// The else belongs to the inner if, so the beep plays only while operations are allowed,
		// as in the other Nav methods.
		if (itsOperationFlag)
			if (0 < itsUndoPoint) {
				AudioClipPlayer.PlayUndo ();
				itsUndoPoint = 0;
				SetField (itsUndoPoint);
				CheckStat (false);
				SetNavButton ();
			} else {
				AudioClipPlayer.PlayBeep ();
			}
	}

	public void	NavPrev ()
	{
		if (itsOperationFlag) {
			if (0 < itsUndoPoint) {
				AudioClipPlayer.PlayUndo ();
				itsUndoPoint--;
				SetField (itsUndoPoint);
				CheckStat (false);
				SetNavButton ();
			} else {
				AudioClipPlayer.PlayBeep ();
			}
		}
	}

	public void	NavNext ()
	{
		if (itsOperationFlag) {
			if (itsUndoPoint < itsUndoLast) {
				AudioClipPlayer.PlayRedo ();
				itsUndoPoint++;
				SetField (itsUndoPoint);
				CheckStat (false);
				SetNavButton ();
			} else {
				AudioClipPlayer.PlayBeep ();
			}
		}
	}

	public void	NavLast ()
	{
		if (itsOperationFlag) {
			if (itsUndoPoint < itsUndoLast) {
				AudioClipPlayer.PlayRedo ();
				itsUndoPoint = itsUndoLast;
				SetField (itsUndoPoint);
				CheckStat (false);
				SetNavButton ();
			} else {
				AudioClipPlayer.PlayBeep ();
			}
		}
	}

	/// <summary>
	/// A positive wheel value moves forward in history, while zero or a negative value moves back.
	/// </summary>
	private void	MouseWheel (float theValue)
	{
		if (itsOperationFlag)
			if (0 < theValue)
				NavNext ();
			else
				NavPrev ();
	}

	/// <summary>
	/// Top and Prev are disabled at snapshot 0, and Next and Last are disabled at the newest one.
	/// </summary>
	private void	SetNavButton ()
	{
		bool	theTopFlag = itsUndoPoint == 0;
		bool	theLastFlag = itsUndoPoint == itsUndoLast;

		itsTopButton.SetInteractable (!theTopFlag);
		itsPrevButton.SetInteractable (!theTopFlag);
		itsNextButton.SetInteractable (!theLastFlag);
		itsLastButton.SetInteractable (!theLastFlag);
	}
}
