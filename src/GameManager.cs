/*
 * Runs the game as one long-lived singleton component that drives every screen through a finite
 * state machine keyed by StateIDs. Awake registers state components on the same GameObject for
 * most IDs, keeps the object alive across scene loads and caches the coin, record and life
 * managers. Start enters InitialState, and Update forwards each frame to the machine. Other code
 * switches screens through ChangeState and fetches state objects through GetState. Public fields
 * such as selectedLevelInfo, selectedMovieLevelName and levelShopReturnState carry choices from
 * one state to the next.
 */
using UnityEngine;
using System;

public class GameManager : MonoBehaviour {

    /// <summary>
    /// Assigned only at the end of a successful Awake, so any later GameManager finds it non-null
    /// and destroys itself, leaving the first instance in charge.
    /// </summary>
    static public GameManager Instance = null;

    public FiniteStateMachine<GameManager> FiniteStateMachine = null;

    public BoardManager_SM BoardManager;

    public UIFullScreenLoadFrame FullScreenLoadFrame;

    public GummyLabLevelInfo selectedLevelInfo;

    public LevelAndScoreRecordsManager.LevelRecord selectedLevelRecord;

    public UISwagMenuManager SwagMenuManager;

    public bool levelShouldDisplayPlayMessage = false;

    public string version = "0.4";

    public enum StateIDs {
        GLOBAL,
        INIT,
        MAIN_MENU_LOAD,
        MAIN_MENU,
        LEVEL_SELECT_LOAD,
        LEVEL_SELECT,
		MOVIE_LOAD,
		MOVIE_PLAY,
        LEVEL_LOAD_BASE,
        LEVEL_LOAD_BOARD,
        LEVEL_INIT,
        LEVEL_PLAY,
        SWAG_MENU_LOAD,
        SWAG_MENU,
        RETURN_TO_LEVEL,
        LEVEL_FAILED,
        LEVEL_PASSED,
        LEVEL_SELECTED,
		MAIN_MENU_SHOP,
		LEVEL_SELECT_SHOP,
		LEVEL_SINGLE_ITEM_SHOP,
        LEVEL_SHOP,
        LEVEL_INTRO,
        LEVEL_SELECT_OUT_OF_LIVES,
		EMPTY,
        LEVEL_MORE_MOVES_OFFER
    };
    /// <summary>
    /// Entered once by Start; being public, it can be set in the inspector to begin at another
    /// screen.
    /// </summary>
    public StateIDs InitialState = StateIDs.INIT;

    // Persistent data managers
    public CoinageManager coinManager = null;
    public LevelAndScoreRecordsManager levelScoreRecordsManager = null;
    public LifeManager lifeManager = null;

    /// <summary>
    /// Records the last ID passed to ChangeState, even when the machine is null; the state entered
    /// directly by Start is not written here.
    /// </summary>
    public StateIDs currentState;

    void Awake()
    {
        if ( Instance != null )
        {
            // The duplicate returns before any setup, so it registers no states, keeps a null
            // machine and leaves Instance pointing at the original.
            Destroy(this.gameObject);
            return;
        }

        // lock at 60 frames per second
        Application.targetFrameRate = 60;

        // make all the states
        this.FiniteStateMachine = new FiniteStateMachine<GameManager>(this);
        // States from INIT through LEVEL_SHOP are looked up with GetComponent and must already be
        // attached to this GameObject; the ones from LEVEL_INTRO on go through
        // Util.GetOrCreateComponent instead.
        this.FiniteStateMachine.AddState(StateIDs.INIT, this.GetComponent<InitState>());
        this.FiniteStateMachine.AddState(StateIDs.MAIN_MENU_LOAD, this.GetComponent<MainMenuLoadState>());
        this.FiniteStateMachine.AddState(StateIDs.MAIN_MENU, this.GetComponent<MainMenuState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_SELECT_LOAD, this.GetComponent<LevelSelectLoadState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_SELECT, this.GetComponent<LevelSelectIdleState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_SELECTED, this.GetComponent<LevelSelectedState>());
		this.FiniteStateMachine.AddState(StateIDs.MOVIE_LOAD, this.GetComponent<MovieLoadState>());
		this.FiniteStateMachine.AddState(StateIDs.MOVIE_PLAY, this.GetComponent<MoviePlayState>());

        this.FiniteStateMachine.AddState(StateIDs.LEVEL_LOAD_BASE, this.GetComponent<LevelLoadBaseState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_LOAD_BOARD, this.GetComponent<LevelLoadBoardState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_INIT, this.GetComponent<LevelInitState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_PLAY, this.GetComponent<LevelPlayState>());
        this.FiniteStateMachine.AddState(StateIDs.SWAG_MENU_LOAD, this.GetComponent<SwagMenuLoadState>());
        this.FiniteStateMachine.AddState(StateIDs.SWAG_MENU, this.GetComponent<SwagMenuState>());
		this.FiniteStateMachine.AddState(StateIDs.LEVEL_SELECT_SHOP, this.GetComponent<LevelSelectShopState>());
		this.FiniteStateMachine.AddState(StateIDs.MAIN_MENU_SHOP, this.GetComponent<MainMenuShopState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_PASSED, this.GetComponent<LevelPassedState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_FAILED, this.GetComponent<LevelFailedState>());
		this.FiniteStateMachine.AddState(StateIDs.LEVEL_SINGLE_ITEM_SHOP, this.GetComponent<LevelSingleItemPurchaseState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_SHOP, this.GetComponent<LevelShopScreenState>());
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_INTRO, Util.GetOrCreateComponent<LevelIntroState>(this.gameObject));
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_SELECT_OUT_OF_LIVES, Util.GetOrCreateComponent<LevelSelectOutOfLivesState>(this.gameObject));
		this.FiniteStateMachine.AddState(StateIDs.EMPTY, Util.GetOrCreateComponent<EmptyState>(this.gameObject));
        this.FiniteStateMachine.AddState(StateIDs.LEVEL_MORE_MOVES_OFFER, Util.GetOrCreateComponent<LevelMoreMovesOfferState>(this.gameObject));

        // don't destroy this object
        DontDestroyOnLoad(this.gameObject);

        // done, set the instance
        Instance = this;

        // setup the persistent managers
        coinManager = gameObject.GetComponent<CoinageManager>();
        levelScoreRecordsManager = gameObject.GetComponent<LevelAndScoreRecordsManager>();
        lifeManager = gameObject.GetComponent<LifeManager>();
    }

    void OnDisable()
    {
        // CleanUp runs before the field is cleared; after that, the null checks in Start, Update
        // and ChangeState skip the machine.
        if ( this.FiniteStateMachine != null ) this.FiniteStateMachine.CleanUp();
        
        this.FiniteStateMachine = null;
    }

    // Use this for initialization
    void Start () {
	
        if ( this.FiniteStateMachine != null )
        {
            this.FiniteStateMachine.ChangeState( InitialState );
        }

	}
	
	// Update is called once per frame
    void Update () {
        if ( this.FiniteStateMachine != null ) 
        { 
            this.FiniteStateMachine.Update();  
        }
    }

    public void ChangeState(StateIDs StateID) {
        // Enum.GetName logs the member name, for example "LEVEL_PLAY" rather than its number.
        Debug.Log("GameManager Changing to state: " + Enum.GetName(typeof(StateIDs), StateID));
        if ( this.FiniteStateMachine != null ) 
        { 
            this.FiniteStateMachine.ChangeState(StateID); 
        }
        currentState = StateID;
    }

    /// <summary>
    /// Accepts any System.Enum as the key and has no null check, so it must only be called while
    /// the machine exists, after Awake and before OnDisable, or it throws NullReferenceException.
    /// </summary>
    public U GetState<U>(System.Enum StateID) where U : class {
        return this.FiniteStateMachine.GetState<U>(StateID);
    }

    /// <summary>
    /// Editor-only action from the component's context menu.
    /// </summary>
    [ContextMenu("Delete All Prefs")]
    void DeleteAllPrefs()
    {
        // PlayerPrefs is wiped first so that each manager's LoadFromDisk below reads the emptied
        // store and resets its in-memory data to match; reloading first would keep the old values.
        PlayerPrefs.DeleteAll();
        SwagManager.Instance.LoadFromDisk();
        LevelAndScoreRecordsManager.Instance.LoadFromDisk();
        CoinageManager.Instance.LoadFromDisk();
        LifeManager.Instance.LoadFromDisk();
    }

    public string selectedMovieLevelName = string.Empty;
    public StateIDs levelShopReturnState;

    public bool levelSelectShouldShowOutOfLives = false;
}
