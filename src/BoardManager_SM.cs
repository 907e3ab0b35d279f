/*
 * Runs a match-three style board as a Unity singleton component: it registers board-state
 * components under StateIDs in a FiniteStateMachine, and each frame's Update passes to that
 * machine while AutoUpdateStateMachine is set. States and other scripts use this object as a
 * shared hub. It hands out gummies and items from pools keyed by type and special, and takes them
 * back. It collects gummies queued for removal, finds nodes by gummy, position or swipe direction,
 * and maps positions onto front and rear Z layers. It can also shake the board. Awake must build
 * the machine before Start enters InitialState.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Pluggable source of board items, found by Awake via GetComponent; when none is attached the
/// board's item requests return false or null.
/// </summary>
public abstract class IItemSpawnManager : MonoBehaviour
{
    public abstract bool ShouldSpanwItem(BoardNode node);
	public abstract BaseGummyCharecter.GummyTypeEnum RequestItem(BoardNode node);
	public abstract BaseGummyCharecter[] GetItemPrefabs();
	public abstract void ResetCycle();
}

public class BoardManager_SM : MonoBehaviour
{
	/// <summary>
	/// Some IDs are registered with several components each (POPULATE, DO_FALLS, IDLE,
	/// CHECK_FOR_PRE_COMBO); every other ID is registered with one.
	/// </summary>
	public enum StateIDs { INIT, POPULATE, IDLE, VALIDATE_MOVE, UNDO_MOVE, DO_COMBO, 
		DO_TWO_COMBO, DO_SPECIALS, DO_REMOVES, ADD_GUMMIES, DO_SUPER_COMBO, DO_FALLS, CHECK_FOR_COMBO,
	    EVALUATE_GAME_END, CHECK_FOR_PRE_COMBO, DO_SUPER_DRAG_DROP, DO_CRITICAL_MASS, DO_ITEM_REMOVE};

	public enum EndResultEnum {WON, DID_NOT_REACHE_MINIMUM_SCORE, DID_NOT_CLEAR_SLIME, DID_NOT_CLEAR_ITEMS, DID_NOT_CLEAR_SLIME_OR_ITEMS};
	
	/// <summary>
	/// Set at the end of Awake; any later instance that wakes while this is non-null destroys its
	/// own GameObject.
	/// </summary>
	public static BoardManager_SM Instance = null;
	
	[System.Serializable]
	public class RemoveGummy{
		public BaseGummyCharecter Gummy;
		public float Time;
		public bool removed = false;
	}

	public FiniteStateMachine<BoardManager_SM> FiniteStateMachine;
	public StateIDs InitialState;
	public StateIDs currentState;
	public GummyLabLevelInfo ThisLevelInfo;
	public LevelAndScoreRecordsManager.LevelRecord ThisLevelRecord;
	public EndResultEnum EndResult;

	public float FrontZDepth = 1.0f;
	public float RearZDepth;
	public float DropHeight = 10f;
	public float FudgeFallTime = 0.075f;
	public float FudgeSlideTime = 0.113f;
	public float GummyScale = 0.8f;
	/// <summary>
	/// Multipliers on GummyScale; with the defaults SuperGummyScale is 1.2 * 0.8 = 0.96 and
	/// PowerGummyScale is 1.0 * 0.8 = 0.8.
	/// </summary>
	private float SuperGummyScaleRelative = 1.2f;
	private float PowerGummyScaleRelative = 1.0f;
	public bool AutoUpdateStateMachine = true;
	public BaseComboChecker.ComboList Combinations = new BaseComboChecker.ComboList();

	public BaseGummyCharecter LastMovedGummy;
	public BoardNode LastMovedStartNode;
	public BoardNode LastMovedEndNode;

	public bool VideoWatched = false;
	public bool DoingCriticalMass;

	private AbstractGoTween shakeTween;
	public Vector3 shakeAmount = new Vector3( 0.1f, 0.1f, 0.1f );
	public float shakeDuration = 2.0f; 

	public BoardNode[] BoardNodes = new BoardNode[0];
	public BoardNode[] TopRowNodes = new BoardNode[0];
	public BoardNode[] BottomRowNodes = new BoardNode[0];
	public BoardNode[] StartPathNodes = new BoardNode[0];
	public BoardNode[] EndPathNodes = new BoardNode[0];
	public BaseGummyCharecter[] GummyPrefabs = new BaseGummyCharecter[0]; // send in prefabs, these will be used to auto-generate types

	/// <summary>
	/// Filled by AddGummyToRemoveList and AddItemToRemoveList, each of which adds a given gummy at
	/// most once.
	/// </summary>
	public List<RemoveGummy> RemoveGummiesList = new List<RemoveGummy>();
	public List<BaseGummyCharecter> AddGummiesList = new List<BaseGummyCharecter>();
	
	// generated post runtime, based on above data
	public Dictionary<BaseGummyCharecter.GummyTypeEnum, Dictionary<BaseGummyCharecter.GummySpecialEnum, PoolingSystemEx<BaseGummyCharecter>>> GummyPools = new Dictionary<BaseGummyCharecter.GummyTypeEnum, Dictionary<BaseGummyCharecter.GummySpecialEnum, PoolingSystemEx<BaseGummyCharecter>>>();
	public Dictionary<BaseGummyCharecter.GummyTypeEnum, PoolingSystemEx<BaseGummyCharecter>> ItemPools = new Dictionary<BaseGummyCharecter.GummyTypeEnum, PoolingSystemEx<BaseGummyCharecter>>();
	public List<BaseGummyCharecter> ActivatedSpecials = new List<BaseGummyCharecter>();
	public IItemSpawnManager itemSpanManager;

	public int CommonGummyPoolSize {
		// only the common gummy Pool has to be the board size...
		get {
			// Counts only prefabs with special NONE, so the size is the share of nodes per common
			// type plus 30%.
			int typesOfGummies = 0;
			foreach( BaseGummyCharecter g in GummyPrefabs ){
				if( g.GummySpecial == BaseGummyCharecter.GummySpecialEnum.NONE ){
					typesOfGummies++;
				}
			}
			// add a 30% buffer
			int poolSize = (int) Mathf.Round( (BoardNodes.Length/typesOfGummies) * 1.3f );
			Debug.LogWarning( "CommonGummyPoolSize typesOfGummies:" + typesOfGummies + " Nodes:" + BoardNodes.Length + " poolSize:" + poolSize );
			return poolSize;
		}
	}
	public int SpecialGummyPoolSize {
		// keep the special pools low....
		get {
			return 2;
		}
	}
	public int ItemPoolSize {
		// keep the item pools low....
		get {
			return 4;
		}
	}

	public float SuperGummyScale {
		get {
			return SuperGummyScaleRelative * GummyScale;
		}
	}
	public float PowerGummyScale {
		get {
			return PowerGummyScaleRelative * GummyScale;
		}
	}

	public float DragDeadZone = 0.1f;

	public List<EventDelegate> onBoardPassed = new List<EventDelegate>();
	public List<EventDelegate> onBoardFailed = new List<EventDelegate>();
	public List<EventDelegate> onPlayersFirstMove = new List<EventDelegate>();
    public List<EventDelegate> onShowShopSingleItem = new List<EventDelegate>();

	// Gizmos Variables
	public bool GizmoDrawNodes = true;
	public bool GizmoDrawZDepths = true;
	public bool GizmoDrawNames= true;
	
	/// <summary>
	/// Registration order matters only for the two fallback states, which are added as components
	/// at runtime if the GameObject lacks them.
	/// </summary>
	void Awake() {
		if( Instance != null ){
			Destroy( gameObject );
			return;
		}
	    // Caps rendering at 60 frames per second for the whole application.
	    Application.targetFrameRate = 60;

		FiniteStateMachine = new FiniteStateMachine<BoardManager_SM> ( this);
		FiniteStateMachine.AddState ( StateIDs.INIT, GetComponent<InitBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.POPULATE, 
		                             GetComponent<PopulateBoardState>(), 
		                             GetComponent<PopulateOnPathsBoardState>(),
		                             GetComponent<PopulateSpecificBoardState>(),
		                             GetComponent<PopulateBoardWithItemsState>(),
		                             GetComponent<PopulateOnPathsWithItemsState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_FALLS, 
		                             GetComponent<DoFallsBoardState>(),
		                             GetComponent<DoFallsOnPathsBoardState>(),
		                             GetComponent<DoFallsSpecificBoardState>());
		FiniteStateMachine.AddState ( StateIDs.IDLE, GetComponent<IdleBoardState>(), GetComponent<IdleTutorialBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.VALIDATE_MOVE, GetComponent<ValidateMoveBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.UNDO_MOVE, GetComponent<UndoMoveBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_COMBO, GetComponent<DoComboBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_TWO_COMBO, GetComponent<DoTwoComboBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_SUPER_COMBO, GetComponent<DoSuperComboBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_SPECIALS, GetComponent<DoSpecialsBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_SUPER_DRAG_DROP, GetComponent<DoSuperGummyDragDropBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.DO_REMOVES, GetComponent<DoRemovesBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.CHECK_FOR_COMBO, GetComponent<CheckForComboBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.CHECK_FOR_PRE_COMBO, GetComponent<CheckForPreComboBoardState>(), GetComponent<CheckForPreComboAndSwapBoardState>() );
		FiniteStateMachine.AddState ( StateIDs.EVALUATE_GAME_END, GetComponent<EvaluateGameEndBoardState>() );
		CriticalMassState critical = GetComponent<CriticalMassState>();
		if (critical == null)
			critical = gameObject.AddComponent<CriticalMassState>();
		FiniteStateMachine.AddState (StateIDs.DO_CRITICAL_MASS, critical);
		NormalItemRemoveBoardState itemRemove = GetComponent<NormalItemRemoveBoardState>();
		if (itemRemove == null)
			itemRemove = gameObject.AddComponent<NormalItemRemoveBoardState>();
		itemSpanManager = GetComponent<IItemSpawnManager>();
		FiniteStateMachine.AddState (StateIDs.DO_ITEM_REMOVE, itemRemove);
		Instance = this;
	}

	/// <summary>
	/// Cleans up and drops the machine, so Execute and ChangeState become no-ops until a new Awake.
	/// </summary>
	private void OnDisable(){
		if( FiniteStateMachine != null ){
			FiniteStateMachine.CleanUp();
		}
		FiniteStateMachine = null;
	}
	
	// Use this for initialization
	void Start () {
		if( FiniteStateMachine != null ){
			FiniteStateMachine.ChangeState ( InitialState );
		}
	}

	void Update() {
		if( AutoUpdateStateMachine ){
			Execute();
		}
	}
	
	/// <summary>
	/// Public so the machine can be stepped by hand when AutoUpdateStateMachine is off.
	/// </summary>
	public void Execute()
	{
		if( FiniteStateMachine != null ){
			FiniteStateMachine.Update();
		}
	}

	/// <summary>
	/// currentState is recorded even when no machine exists, and an open UISettingsWidget is told
	/// to close on every transition.
	/// </summary>
	public void ChangeState( StateIDs StateID )
	{
		Debug.Log( "BoardManager_SM Changing to state: " + System.Enum.GetName( typeof(StateIDs), StateID ) );
		if( FiniteStateMachine != null ){
			FiniteStateMachine.ChangeState ( StateID );
		}
		currentState = StateID;
		if( UISettingsWidget.instance != null ){
			UISettingsWidget.instance.NotifyClose();
		}
	}

	public U GetState<U>( Enum StateID ) where U : class{
		return FiniteStateMachine.GetState<U>( StateID );
	}

	/// <summary>
	/// Items are rejected here and go through AddItemToRemoveList instead. A gummy already in the
	/// list keeps its first entry and time, but GUMMIES_TO_REMOVE is still tracked with the current
	/// list count.
	/// </summary>
	public void AddGummyToRemoveList( BaseGummyCharecter g, float time = 0 )
	{
        if (g == null)
            return;
        if (g.IsItem()) {
            return;
        }
		if( RemoveGummiesList.FindIndex( r => r.Gummy == g ) == -1 ){
            // Queued gummies are pushed to the rear Z layer as soon as they are listed.
            g.transform.position = ToRearVector3( g.transform.position );
			RemoveGummy r = new RemoveGummy(){ Gummy = g, Time = time };
			RemoveGummiesList.Add( r );
            AchievementManager.instance.Track(AchievementManager.EventNameEnum.GUMMIES_REMOVED, 1);
        }
        AchievementManager.instance.Track(AchievementManager.EventNameEnum.GUMMIES_TO_REMOVE, RemoveGummiesList.Count);
	}

	/// <summary>
	/// Mirror of AddGummyToRemoveList for items only; it tracks ITEM_REMOVED once per new entry and
	/// does not report the list count.
	/// </summary>
	public void AddItemToRemoveList(BaseGummyCharecter g, float time = 0)
    {
        if (g == null)
            return;
        if (!g.IsItem()) 
            return;

        if (RemoveGummiesList.FindIndex(r => r.Gummy == g) == -1)
        {
            g.transform.position = ToRearVector3(g.transform.position);
            RemoveGummy r = new RemoveGummy() { Gummy = g, Time = time };
            RemoveGummiesList.Add(r);

            AchievementManager.instance.Track(AchievementManager.EventNameEnum.ITEM_REMOVED, 1);
        }
    }

	/// <summary>
	/// The direction is normalized and x is tested before y, so a diagonal such as (1,1), which
	/// becomes (0.707,0.707), resolves to the right link. Any vector within 60 degrees of an axis
	/// picks that axis. A zero vector, a null start node or a missing link returns null.
	/// </summary>
	public BoardNode GetMoveToNode( BoardNode startNode, Vector2 direction ){
		if( startNode == null ){
			return null;
		}
		BoardNode moveToNode = null;
		Vector2 dir = direction.normalized;
		if( dir.x > 0.5f ){
			if( startNode.RightLink != null ){
				moveToNode = startNode.RightLink.GetComponent<BoardNode>();
			}
		} else if ( dir.x < -0.5f ) {
			if( startNode.LeftLink != null ){
				moveToNode = startNode.LeftLink.GetComponent<BoardNode>();
			}
		} else if ( dir.y > 0.5f ) {
			if( startNode.TopLink != null ){
				moveToNode = startNode.TopLink.GetComponent<BoardNode>();
			}
		} else if ( dir.y < -0.5f ) {
			if( startNode.BottomLink != null ){
				moveToNode = startNode.BottomLink.GetComponent<BoardNode>();
			}
		}
		return moveToNode;
	}


	/// <summary>
	/// Linear scan over all nodes. The first node wins a tie, nodes 9999 or more units away are
	/// never chosen, and an empty BoardNodes returns null.
	/// </summary>
	public BoardNode GetNearestNode( Vector3 position ){
		float closestDistance = 9999f;
		BoardNode closestNode = null;
		foreach( BoardNode n in BoardNodes ){
			float d = Vector3.Distance( n.transform.position, position );
			if( d < closestDistance ){
				closestNode = n;
				closestDistance = d;
			}
		}
		return closestNode;
	}

	/// <summary>
	/// Picks one random gummy from the list and swaps in a new gummy of a different type on its
	/// node. The new one must be requested before the old one is released.
	/// </summary>
	public void ReplaceOneGummy( List<BaseGummyCharecter> matchList ){
		if( matchList.Count <= 0 ){
			return;
		}
		int r = UnityEngine.Random.Range( 0, matchList.Count );
		BaseGummyCharecter g = matchList[ r ];
		if( g == null ){
			return;
		}
		BoardNode n = GetNode( g );
		BaseGummyCharecter newG = RequestRandomGummyType(g.GummyType);
		if( newG == null ){
			// Big Error, no gummy will get put onto board
			Debug.LogError( "Board manager could not create a new replaacement gummy!" );
		}
		n.CurrentGummy = newG;
		// release the OLD gummy AFTER picking a replacement
		ReleaseGummyOrItem( g );
	}

	/// <summary>
	/// The first pass proves at least one prefab matches, so the retry loop below can end. It picks
	/// random indices until one hits a prefab that is not skipType and has the requested special.
	/// </summary>
	public BaseGummyCharecter RequestRandomGummyType( BaseGummyCharecter.GummyTypeEnum skipType = BaseGummyCharecter.GummyTypeEnum.NONE, BaseGummyCharecter.GummySpecialEnum special = BaseGummyCharecter.GummySpecialEnum.NONE ) {
		bool typeFound = false;
		int r = 0;
		BaseGummyCharecter.GummyTypeEnum newType = BaseGummyCharecter.GummyTypeEnum.NONE;
		// find a non-skip type of normal special...
		foreach( BaseGummyCharecter gc in GummyPrefabs ) {
			if( (gc.GummyType != skipType) && (gc.GummySpecial == special) ){
				typeFound = true;
				break;
			}
		}
		if( typeFound == false ){
			Debug.LogError( "BoardManager.RequestRandomGummyType() could not find a gummy in GummyCharecters that is not of type: " + skipType.ToString() + " with special: " + special.ToString() );
			return null;
		}
		typeFound = false;
		while( typeFound == false ) {
			// Int overload of Random.Range, so the upper bound GummyPrefabs.Length is excluded.
			r = UnityEngine.Random.Range( 0, GummyPrefabs.Length );
			if( GummyPrefabs[r].GummyType != skipType && GummyPrefabs[r].GummySpecial == special ) {
				newType = GummyPrefabs[r].GummyType;
				typeFound = true;
			}
		}
		return RequestGummy( newType, special );
	}

	// let the Pooling system do its thing, manully
	// spawn each gummy type to allow tracking of OBJ count
	public BaseGummyCharecter RequestGummy( BaseGummyCharecter.GummyTypeEnum type, BaseGummyCharecter.GummySpecialEnum special = BaseGummyCharecter.GummySpecialEnum.NONE ) {
		// Both keys must exist; a missing type or special logs a warning and returns null instead
		// of throwing.
		if( GummyPools.ContainsKey( type ) ) {
			if( GummyPools[type].ContainsKey( special ) ){
				BaseGummyCharecter g = GummyPools[type][special].GetElement();
				g.Init(GummyPools[type][special]);
				// should let the charecter do this..., it can scale accordingly 
				// for instance the disco gummy scales with out passing its parent's scale on
				if( special == BaseGummyCharecter.GummySpecialEnum.NONE ){
					g.Scale( GummyScale );
				} else {
					g.Scale( PowerGummyScale );
				}
				// Fall and slide timings are reset on every request, so pooled gummies never keep
				// timings from their last use.
				g.FallTime = FudgeFallTime;
				g.SlideTime = FudgeSlideTime;
                if(SwagManager.Instance != null)
                {
                    SwagManager.Instance.DressGummy(g);
                }
				return g;
			} else {
				Debug.LogWarning( "RequestGummy() does not have a GummyPools of special: " + special.ToString() );
			}
		} else {
			Debug.LogWarning( "RequestGummy() does not have a GummyPools of type: " + type.ToString() );
		}
		return null;
	}

    /// <summary>
    /// Asks the attached spawn manager per node; false when there is none.
    /// </summary>
    public bool ShouldSpawnItem(BoardNode node)
    {
        if (itemSpanManager != null)
        {
            return itemSpanManager.ShouldSpanwItem(node);
        }
        return false;
    }
	/// <summary>
	/// Two steps: the spawn manager chooses the item type for the node, then the type overload
	/// takes an instance from ItemPools.
	/// </summary>
	public BaseGummyCharecter RequestItem( BoardNode node ) {
        if (itemSpanManager == null)
            return null;
		BaseGummyCharecter.GummyTypeEnum newType = itemSpanManager.RequestItem(node);
		return RequestItem(newType);
	}
	/// <summary>
	/// Items always take plain GummyScale, whatever their special.
	/// </summary>
	public BaseGummyCharecter RequestItem( BaseGummyCharecter.GummyTypeEnum type ) {
        if (ItemPools.ContainsKey(type)) {
            BaseGummyCharecter g = ItemPools[type].GetElement();
            g.Init(ItemPools[type]);
            g.Scale(GummyScale);
            return g;
        }
        else {
            Debug.LogWarning("RequestItem() does not have a Item of type: " + type.ToString());
        }
		return null;
	}

	/// <summary>
	/// The state is set to REMOVED before disposal. DestroyOnRelease wins over pooling; otherwise
	/// items go back to ItemPools and gummies to GummyPools by type and special. These pools are
	/// indexed directly, so a missing key throws KeyNotFoundException.
	/// </summary>
	public void ReleaseGummyOrItem( BaseGummyCharecter g ) {
		if( g ==  null ){
			return;
		}
		g.GummyState = BaseGummyCharecter.GummyStateEnum.REMOVED;
		if( g.DestroyOnRelease ) {
			Destroy( g.gameObject );
		} else if( g.IsItem() ){
			ItemPools[ g.GummyType ].ReleaseElement( g, true );
		} else {
			GummyPools[ g.GummyType ][ g.GummySpecial ].ReleaseElement( g, true );
		}
	}
	
	/// <summary>
	/// Keeps x and y and sets z relative to the board's own z: a board at z 0 with FrontZDepth 1
	/// gives z 1.
	/// </summary>
	public Vector3 ToFrontVector3( Vector3 pos ) {
		return new Vector3( pos.x, pos.y, transform.position.z + FrontZDepth );
	}
	
	public Vector3 ToRearVector3( Vector3 pos ) {
		return new Vector3( pos.x, pos.y, transform.position.z + RearZDepth );
	}

	/// <summary>
	/// Matches by reference on CurrentGummy, so a gummy not on any node, such as one already
	/// released, gives null.
	/// </summary>
	public BoardNode GetNode( BaseGummyCharecter g ){
		if( g == null ) {
			return null;
		}
		foreach( BoardNode node in BoardNodes ){
			if( node.CurrentGummy == g ){
				return node;
			}
		}
		return null;
	}

	/// <summary>
	/// Returns one entry per node in BoardNodes order, including null for nodes with no current
	/// gummy.
	/// </summary>
	public List<BaseGummyCharecter> GetAllVisibleGummies(){
		List<BaseGummyCharecter> list = new List<BaseGummyCharecter>();
		foreach( BoardNode node in BoardNodes ){
			list.Add( node.CurrentGummy );
		}
		return list;
	}

    void OnDrawGizmos() {
	}
	
	
	/// <summary>
	/// Completes the running tween before destroying it, then clears the reference so it can be
	/// called any number of times.
	/// </summary>
	public void StopShake(){
		if( shakeTween != null ){
			shakeTween.complete();
			shakeTween.destroy();
			shakeTween = null;
		}
	}
	
	public void Shake() {
		Shake( shakeDuration );
	}
	/// <summary>
	/// Stops any running shake first, so only one shake tween drives the board's transform at a
	/// time.
	/// </summary>
	public void Shake( float duration ) {
		StopShake();
		shakeTween = Go.to( transform, duration, new GoTweenConfig().shake( shakeAmount, GoShakeType.Position, 2, false ) );
	}

}
