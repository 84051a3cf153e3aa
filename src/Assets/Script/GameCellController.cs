/*
 * Drives one grid cell whose type (0..12) picks its sprite and rotation and, through per-type
 * tables indexed by corner 0..3, the neighbor direction each corner links or joins toward.
 * JoinTest turns on a ClickLink collider for each corner that may join; a click retypes this cell
 * and nearby cells through the loop table and seeds shrink marks. LoopShrink1 and LoopShrink2 then
 * move those marks across cells, emptying them to type 12. SetupClass and the static SetColor must
 * run before SetStatus, because SetType and SetColor(int) read their static data.
 */
using UnityEngine;
using System;


/// <summary>
/// Reports a click on one corner collider to its cell as the id given in Setup, ignoring which
/// button was pressed.
/// </summary>
public class ClickLink: MonoBehaviour
{
	BoxCollider2D itsCollider;
	MouseClickReceiver itsClickReceiver;
	int itsId;
	Action<int> itsClickSignal;

	void Awake()
	{
		itsCollider = GetComponent<BoxCollider2D>();
		itsClickReceiver = GetComponent<MouseClickReceiver>();

		itsClickReceiver.SetDelegate( MouseClicked );
	}

	/// <summary>
	/// A negative direction disables the collider so the corner takes no clicks; otherwise even
	/// directions give target type 2 and odd ones 3, e.g. direction 3 gives 2 + 1 = 3.
	/// </summary>
	public void SetDirection( int theDirection )
	{
		if( theDirection < 0 ) {
			itsCollider.enabled = false;
			return;
		}
		itsClickReceiver.SetTargetType( 2 + theDirection % 2 );
		itsCollider.enabled = true;
	}

	void MouseClicked( int theButton )
	{
		itsClickSignal( itsId );
	}

	public void Setup( int theId, Action<int> theClickSignal )
	{
		itsId = theId;
		itsClickSignal = theClickSignal;
	}
}


public class GameCellController: MonoBehaviour
{
	/// <summary>
	/// Rows are cell types and columns corners; a value is a neighbor direction 0..3 or -1 for
	/// none. Rows 8..12 are all -1 here and in the join tables, so those types never offer a join.
	/// </summary>
	static readonly int[][]	itsLinkTable = new int[][]{
		new int[]{ 1, -1, -1,  3 },
		new int[]{-1,  2, -1,  3 },
		new int[]{ 0,  2, -1, -1 },
		new int[]{ 0, -1,  3, -1 },
		new int[]{-1,  1,  3, -1 },
		new int[]{-1,  1, -1,  0 },
		new int[]{-1, -1,  2,  0 },
		new int[]{ 1, -1,  2, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
	};
	static readonly int[][]	itsJoinTable = new int[][]{
		new int[]{ 0, -1, -1,  0 },
		new int[]{-1,  1, -1,  0 },
		new int[]{ 1,  1, -1, -1 },
		new int[]{ 1, -1,  2, -1 },
		new int[]{-1,  2,  2, -1 },
		new int[]{-1,  2, -1,  3 },
		new int[]{-1, -1,  3,  3 },
		new int[]{ 0, -1,  3, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
	};
	static readonly int[][]	itsCounterLnTable = new int[][]{
		new int[]{ 3, -1, -1,  0 },
		new int[]{-1,  0, -1,  0 },
		new int[]{ 1,  0, -1, -1 },
		new int[]{ 1, -1,  1, -1 },
		new int[]{-1,  2,  1, -1 },
		new int[]{-1,  2, -1,  2 },
		new int[]{-1, -1,  3,  2 },
		new int[]{ 3, -1,  3, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
	};
	/// <summary>
	/// Corner on the joined neighbor that must point back for JoinTest to offer the join, and at
	/// which that neighbor is retyped in JoinMaster.
	/// </summary>
	static readonly int[][]	itsCounterJnTable = new int[][]{
		new int[]{ 1, -1, -1,  2 },
		new int[]{-1,  2, -1,  2 },
		new int[]{ 3,  2, -1, -1 },
		new int[]{ 3, -1,  3, -1 },
		new int[]{-1,  0,  3, -1 },
		new int[]{-1,  0, -1,  0 },
		new int[]{-1, -1,  1,  0 },
		new int[]{ 1, -1,  1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
		new int[]{-1, -1, -1, -1 },
	};
	/// <summary>
	/// New type after a join at a corner, e.g. type 0 joined at corner 0 becomes 11, one of the
	/// types 8..11 that can later shrink.
	/// </summary>
	static readonly int[][]	itsLoopTable = new int[][]{
		new int[]{ 11, -1, -1,  8 },
		new int[]{ -1,  0, -1,  2 },
		new int[]{  9,  8, -1, -1 },
		new int[]{  4, -1,  2, -1 },
		new int[]{ -1, 10,  9, -1 },
		new int[]{ -1,  6, -1,  4 },
		new int[]{ -1, -1, 11, 10 },
		new int[]{  6, -1,  0, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
	};
	/// <summary>
	/// Only rows 8..11 hold directions: the neighbor a shrink moves toward. itsShrinkTable2 gives
	/// the type that neighbor takes, keyed by the side the shrink arrives from.
	/// </summary>
	static readonly int[][]	itsShrinkTable1 = new int[][]{
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{  1,  0, -1, -1 },
		new int[]{ -1,  2,  1, -1 },
		new int[]{ -1, -1,  3,  2 },
		new int[]{  3, -1, -1,  0 },
		new int[]{ -1, -1, -1, -1 },
	};
	static readonly int[][]	itsShrinkTable2 = new int[][]{
		new int[]{ -1, 11, -1,  8 },
		new int[]{ -1, -1,  0,  2 },
		new int[]{  9, -1,  8, -1 },
		new int[]{  4, -1, -1,  2 },
		new int[]{ -1, 10, -1,  9 },
		new int[]{  4,  6, -1, -1 },
		new int[]{ 10, -1, 11, -1 },
		new int[]{ -1,  6,  0, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
		new int[]{ -1, -1, -1, -1 },
	};
	/// <summary>
	/// Per type: 2 or 3 alternating for 0..7, 3 for 8..11 and 0 for the empty type 12; GetStat
	/// reports it.
	/// </summary>
	static readonly int[]	itsLengthTable = new int[]{ 2,3, 2,3, 2,3, 2,3, 3,3,3,3, 0};

	static GameCellController[]	itsInstanceTable = new GameCellController[24*24];
	static int	itsInstanceCount = 0;

	ClickLink[] itsClickLink = new ClickLink[4];
	Transform itsFace;
	SpriteRenderer itsRenderer;
	GameCellController[] itsNeighbor;

	int itsId = -1;
	int itsType = -1;			//  0 .. 12
	int itsGroup = -1;
	int itsColorIndex;			//  0 ..  5
	int itsJoinCount;
	Vector3 itsEuler = Vector3.zero;

	int[] itsCurrentLink;
	int[] itsCurrentJoin;
	int[] itsCurrentCounterL;
	int[] itsCurrentCounterJ;
	/// <summary>
	/// Marks written during a LoopShrink2 pass land in itsShrinkMark1 and act only after the next
	/// LoopShrink1 moves them into itsShrinkMark2.
	/// </summary>
	int itsShrinkMark1 = -1;		//0 .. 3
	int itsShrinkMark2 = -1;		//0 .. 3

	static Color[] 		itsColor;
	static Sprite[]		itsSprite;
	static Action<int, int> itsJoinSignal;


	/// <summary>
	/// Every cell registers in the static table so SetColor(Color[]) can repaint all of them; each
	/// Collider0..Collider3 child reports back with its corner index.
	/// </summary>
	void Awake()
	{
		Transform aCellT = transform;
		itsInstanceTable[itsInstanceCount] = this;
		itsInstanceCount++;
		itsFace = aCellT.Find("CellFace");
		itsRenderer = itsFace.GetComponent<SpriteRenderer>();
		for( int i = 0; i < 4; i++ ) {
			itsClickLink[i] = aCellT.Find("Collider" + i.ToString("D1")).GetComponent<ClickLink>();
			itsClickLink[i].Setup( i, MouseClicked );
		}
	}

	public void ResetCell()
	{
		itsRenderer.enabled = false;
		for( int i = 0; i < 4; i++ ) {
			itsClickLink[i].SetDirection( -1 );
		}
		itsJoinCount = 0;
	}

	public (byte, byte, byte)	GetStatus()
	{
		return ( (byte)itsType, (byte)itsGroup, (byte)itsColorIndex );
	}

	public void SetStatus( (byte, byte, byte) theStatus )
	{
		SetType( theStatus.Item1 );
		itsGroup = theStatus.Item2;
		SetColor( theStatus.Item3 );
	}

	/// <summary>
	/// Table rows are cached before the type-12 early return. Types 8..11 use sprite 1 rotated
	/// -90·((type-6)%4), e.g. 9 gives -270°; types 0..7 use sprite type%2 rotated -90·(type/2),
	/// e.g. 5 gives sprite 1 at -180°.
	/// </summary>
	void SetType( int theType )
	{
		itsType = theType;
		itsCurrentLink = itsLinkTable[itsType];
		itsCurrentJoin = itsJoinTable[itsType];
		itsCurrentCounterL = itsCounterLnTable[itsType];
		itsCurrentCounterJ = itsCounterJnTable[itsType];
		if( 11 < itsType ) {
			itsRenderer.enabled = false;
			return;
		}
		if( 7 < itsType ) {
			itsRenderer.sprite = itsSprite[1];
			itsEuler.z = -90f * ((itsType - 6) % 4);
		} else {
			itsRenderer.sprite = itsSprite[itsType % 2];
			itsEuler.z = -90f * (itsType / 2);
		}
		itsFace.localEulerAngles = itsEuler;
		itsRenderer.enabled = true;
	}

	/// <summary>
	/// A corner is offered only if its join direction exists and that neighbor is present, in
	/// another group, of the same color, and its own join at the counter corner points straight
	/// back. itsJoinCount feeds GetStat.
	/// </summary>
	public void JoinTest()
	{
		itsJoinCount = 0;
		if( 11 < itsType ) {
			for( int i = 0; i < 4; i++ ) {
				itsClickLink[i].SetDirection( -1 );
			}
			return;
		}
		for( int i = 0; i < 4; i++ ) {
			int aTargetIndex = itsCurrentJoin[i];
			if( 0 <= aTargetIndex ) {
				var aTarget = itsNeighbor[aTargetIndex];
				if( aTarget != null && aTarget.RefGroup() != itsGroup && aTarget.RefColor() == itsColorIndex ) {
					if( aTarget.CounterMatch( itsCurrentCounterJ[i], aTargetIndex ) ) {
						itsClickLink[i].SetDirection( aTargetIndex );
						itsJoinCount++;
					} else {
						itsClickLink[i].SetDirection( -1 );
					}
				} else {
					itsClickLink[i].SetDirection( -1 );
				}
			} else {
				itsClickLink[i].SetDirection( -1 );
			}
		}
	}

	/// <summary>
	/// Direction 0 must be answered by 2 and 1 by 3, via (d + 2) % 4.
	/// </summary>
	bool CounterMatch( int theCorner, int theDirection )
	{
		return itsCurrentJoin[theCorner] == (theDirection + 2) % 4;
	}

	void SetColor( int theColor )
	{
		itsColorIndex = theColor;
		itsRenderer.color = itsColor[itsColorIndex];
	}

	/// <summary>
	/// The group merge is signalled first, then the linked neighbor retypes at its counter corner,
	/// then this cell.
	/// </summary>
	void MouseClicked( int theCollider )
	{
		itsJoinSignal( itsGroup, itsNeighbor[itsCurrentJoin[theCollider]].RefGroup() );
		itsNeighbor[itsCurrentLink[theCollider]].JoinMaster( itsCurrentCounterL[theCollider] );
		JoinMaster( theCollider );
	}

	/// <summary>
	/// Both the joined neighbor and this cell are retyped, then the join direction is stored in
	/// itsShrinkMark2 so SetShrinkMark can hand it to whichever new type is 8..11 (type/4 == 2).
	/// </summary>
	void JoinMaster( int theCorner )
	{
		int aTargetId = itsCurrentJoin[theCorner];
		var aTarget = itsNeighbor[aTargetId];
		aTarget.JoinSub( itsCurrentCounterJ[theCorner] );
		JoinSub( theCorner );
		itsShrinkMark2 = aTargetId;
		SetShrinkMark( (itsType / 4 == 2 ? this : null), (aTarget.RefType() / 4 == 2 ? aTarget : null) );
	}

	void JoinSub( int theCorner )
	{
		SetType( itsLoopTable[itsType][theCorner] );
	}

	/// <summary>
	/// Cells of theGroup2 move into theGroup1, and every cell of theGroup1 then steps its color,
	/// wrapping 5 to 0.
	/// </summary>
	public void JoinGroup( int theGroup1, int theGroup2 )
	{
		if( itsGroup == theGroup2 ) {
			itsGroup = theGroup1;
		}
		if( itsGroup == theGroup1 ) {
			SetColor( (itsColorIndex + 1) % 6 );
		}
	}

	public void LoopShrink1()
	{
		if( 0 <= itsShrinkMark1 ) {
			itsShrinkMark2 = itsShrinkMark1;
			itsShrinkMark1 = -1;
		}
	}

	/// <summary>
	/// Empties this cell and the neighbor in the marked direction, each of which retypes one
	/// further neighbor through ShrinkSub; the cells returned carry the mark onward.
	/// </summary>
	public bool LoopShrink2()
	{
		bool aResult = false;
		if( 0 <= itsShrinkMark2 ) {
			var aTarget = itsNeighbor[itsShrinkMark2].ShrinkMaster((itsShrinkMark2 + 2) % 4);
			var aMaster = ShrinkMaster( itsShrinkMark2 );
			SetShrinkMark( aMaster, aTarget );
			aResult = true;
		}
		return aResult;
	}

	/// <summary>
	/// Unity's object test treats null as false. With both cells the first gets the mark as is;
	/// with one, SetShrinkAnother runs, the second cell seeing the direction reversed.
	/// itsShrinkMark2 is cleared in every case.
	/// </summary>
	void SetShrinkMark( GameCellController theNextShrink1, GameCellController theNextShrink2 )
	{
		if( theNextShrink1 ) {
			if( theNextShrink2 ) {
				theNextShrink1.SetShrinkMark( itsShrinkMark2 );
			} else {
				theNextShrink1.SetShrinkAnother( itsShrinkMark2 );
			}
		} else {
			if( theNextShrink2 ) {
				theNextShrink2.SetShrinkAnother( (itsShrinkMark2 + 2) % 4 );
			}
		}
		itsShrinkMark2 = -1;
	}

	GameCellController ShrinkMaster(int theJoin)
	{
		int aTargetId = itsShrinkTable1[itsType][theJoin];
		var aTarget = itsNeighbor[aTargetId].ShrinkSub((aTargetId + 2) % 4);

		SetType( 12 );
		return aTarget;
	}

	GameCellController ShrinkSub( int theLink )
	{
		int aMoveInType = itsShrinkTable2[itsType][theLink];
		SetType( aMoveInType );
		return (aMoveInType / 4 == 2 ? this : null);
	}

	void SetShrinkMark( int theMark )
	{
		itsShrinkMark1 = theMark;
	}

	/// <summary>
	/// Marks only when the pointed-to neighbor is of type 8..11, so shrinking stops where none is.
	/// </summary>
	void SetShrinkAnother( int theMark )
	{
		int aTargetId = itsShrinkTable1[itsType][theMark];
		if( itsNeighbor[aTargetId].RefType() / 4 == 2 ) {
			itsShrinkMark1 = aTargetId;
		}
	}

	public (int, int, int)	GetStat()
	{
		return ( itsLengthTable[itsType], itsGroup, (0 < itsJoinCount ? 1 : 0) );
	}

	public int RefId()
	{
		return itsId;
	}

	public int RefType()
	{
		return itsType;
	}

	public int RefGroup()
	{
		return itsGroup;
	}

	public int RefColor()
	{
		return itsColorIndex;
	}

	public void Setup( int theId, GameCellController[] theNeighbor )
	{
		itsId = theId;
		itsNeighbor = theNeighbor;
	}

	/// <summary>
	/// Keeps the palette for later SetColor(int) calls and repaints all registered cells now.
	/// </summary>
	public static void SetColor( Color[] theColor )
	{
		itsColor = theColor;
		if( 0 < itsInstanceCount ) {
			for( int i = 0; i < itsInstanceCount; i++ ) {
				itsInstanceTable[i].itsRenderer.color = itsColor[itsInstanceTable[i].itsColorIndex];
			}
		}
	}

	public static void SetupClass( Action<int, int>	theJoinSignal )
	{
		itsJoinSignal = theJoinSignal;
		itsSprite = GameSpriteProvider.GetLoop();
	}
}
