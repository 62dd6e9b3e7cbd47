/*
 * Runs a Unity chain-matching board of Width×Height blocks: Start allocates the block,
 * line-blocker and UI arrays, Rebuild loads a Level into them, and Update runs the board every
 * frame. Input moves through GridInteractionState: UpdateIdle starts a DamageChain on a touched
 * block, UpdateDrag extends or shortens it, UpdateReleased spends a move and damages the focused
 * asteroid, and UpdateDestroy removes blocks in timed batches before ending the turn. Row 0 is the
 * top row; Drop pulls blocks toward higher rows and refills from above, while comet levels push
 * the board up and spawn at the bottom. Data, BlockTypesOnBoard, DamageChain and the combo lists
 * are shared by all these steps.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Reflection;

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// Acts as a scene singleton through Instance; most state belongs to the grid instance, but Levels,
/// Presets and CurrentLevel are static and shared.
/// </summary>
public class BaseGrid : MonoBehaviour
{
    /// <summary>
    /// Divisor for easing damagePreview toward the chain's damage in UpdateDrag: each frame closes
    /// a sixth of the gap, so a target of 60 starting from 0 gives 10, then about 18.3, then about
    /// 25.3.
    /// </summary>
    private const float damagePreviewTweenSpeed = 6f;

    public GameObject LinePrefabStraight;

    public GameObject LinePrefabDiagonal;

    /// <summary>
    /// Recomputed every Update as the GridPanel rect size divided by Width (or Height by Height);
    /// touch positions in panel units are divided by these to find a cell.
    /// </summary>
    public float CellWidth;

    public float CellHeight;

    public bool FitSizeToScreen;

    /// <summary>
    /// PanelX through PanelHeight are overwritten from the GridPanel RectTransform on every Update,
    /// even while paused; Rebuild and Shuffle(Level) place their objects from the last values
    /// written, or from the component's assigned values before the first Update.
    /// </summary>
    public float PanelX;

    public float PanelY;

    public float PanelWidth;

    public float PanelHeight;

    public bool DebugOutput;

    /// <summary>
    /// Width and Height size every grid array in Start, so they must stay unchanged afterwards; the
    /// arrays keep the size they were created with.
    /// </summary>
    public int Width = 7;

    public int Height = 7;

    /// <summary>
    /// One small Image per cell, placed by Rebuild in the cell's upper-right quarter; alpha 0 hides
    /// it, and RefreshItemIndicators shows the icon of the item a chain would earn there.
    /// </summary>
    private Image[,] ItemIndicators;

    /// <summary>
    /// Parents looked up by name in Start; Rebuild clears old line blockers by destroying every
    /// child of LineBlockersParent and adds the new per-cell objects under the other parents.
    /// </summary>
    private Transform CellsParent;

    private Transform AffectedCellsParent;

    private Transform LineBlockersParent;

    private Transform ItemIndicatorsParent;

    private RectTransform GridPanelRectTransform;

    /// <summary>
    /// Connector effects, one per link drawn in UpdateDrag; backtracking removes and destroys the
    /// last one, so the list stays in the chain's input order.
    /// </summary>
    private List<GameObject> LineSegments;

    private UpgradeHandler UpgradeHandler;

    /// <summary>
    /// Seed used for the current comet session; Rebuild takes it from CometCalculator and reports
    /// it to PlayerStats.
    /// </summary>
    private int CometID;

    /// <summary>
    /// Eased chain damage, shown as the missing part of HealthBarLength; UpdateReleased resets it
    /// to 0.
    /// </summary>
    private float damagePreview;

    /// <summary>
    /// Cells where UpdateDestroy recorded an item to spawn, with the item type; all are spawned
    /// together when the destroy phase ends. It is cleared on frames where comboIndex is 0.
    /// </summary>
    private Dictionary<Point2, EBlockType> BlocksToSpawn;

    /// <summary>
    /// Seconds left before UpdateDestroy processes its next batch of damage elements; set to 0.05
    /// after each batch.
    /// </summary>
    private float counter;

    /// <summary>
    /// Block types queued by SpawnBlockInNextRound; Drop takes from it before falling back to
    /// random types, and Rebuild empties it.
    /// </summary>
    private Queue<SpawnInfo> BlockQueue = new Queue<SpawnInfo>();

    #region Properties

    /// <summary>
    /// Set in Start, so it stays null until some BaseGrid has started; a later Start replaces it.
    /// </summary>
    public static BaseGrid Instance { get; private set; }

    public static Dictionary<int, List<object[,]>> Presets = new Dictionary<int, List<object[,]>>();

    public static SortedDictionary<int, Level> Levels = new SortedDictionary<int, Level>();

    /// <summary>
    /// Replaced by Rebuild only when it receives a non-null level; win condition, spawnable types,
    /// hazards and objectives are all read from it.
    /// </summary>
    public static Level CurrentLevel { get; private set; }

    public AsteroidBase Asteroid { get; set; }

    /// <summary>
    /// Chooses the losing rule in CheckLooseCondition and whether UpdateTimer counts down; Start
    /// sets Moves, and Rebuild copies the level's value.
    /// </summary>
    public EWinCondition WinCondition { get; set; }

    public bool IsPaused { get; set; }

    /// <summary>
    /// Recomputed on every unpaused Update in focus mode: true only while the focused asteroid is
    /// in the Moving state and no MessageBox is open. Input handling, the timer and the turn-end
    /// checks run only while it is true.
    /// </summary>
    public bool IsEnabled { get; private set; }

    public int Moves { get; set; }

    /// <summary>
    /// MovesLeft is MaxMoves minus Moves, and in Moves mode CheckLooseCondition loses once it
    /// reaches 0 or less.
    /// </summary>
    public int MaxMoves { get; private set; }

    /// <summary>
    /// Remaining session time, set in Rebuild from CometConfig plus any comet research bonus and
    /// counted down by UpdateTimer.
    /// </summary>
    public TimeSpan Timer { get; set; }

    public bool LastGameSuccess { get; set; }

    #region GridInteractionState

    /// <summary>
    /// Current input phase: Idle waits for a touch, Drag edits the chain, Released resolves it and
    /// Destroy removes blocks; Update dispatches on it only while IsEnabled.
    /// </summary>
    public EGridInteractionState GridInteractionState { get; protected set; }

    #endregion

    /// <summary>
    /// The level's spawn table, filtered to entries with SpawnBlockType set; GetNextSpawnType hands
    /// it to SpawnCalculator.
    /// </summary>
    public List<BlockTypeSpawnProbability> AvailableBlockTypes { get; private set; }

    #region ItemEffects

    /// <summary>
    /// Selection effects keyed by cell, shown on blocks that an item in the chain would destroy;
    /// UpdateItemDamagePreview prunes or clears it.
    /// </summary>
    public Dictionary<Point2, GameObject> ItemEffects { get; protected set; }

    #endregion Item effects

    #region Block
    /// <summary>
    /// Per-type index of the blocks in Data, kept in step by SpawnBlock, DestroyBlock and
    /// PushBlocksUpwards so that random picks by type need no board scan.
    /// </summary>
    public Dictionary<EBlockType, List<IBlock>> BlockTypesOnBoard { get; protected set; }

    /// <summary>
    /// Blocks indexed [x, y], with y = 0 as the top row; null means an empty cell, which Update
    /// fills through Drop.
    /// </summary>
    public IBlock[,] Data { get; protected set; }

    #endregion Block
        
    #region LineBlocker

    /// <summary>
    /// Walls between horizontally adjacent cells, (Width − 1) × Height slots. The wall to the right
    /// of (x, y) is at slot x + y × (Width − 1); with Width 7, the wall right of (2, 3) is slot 20.
    /// </summary>
    public ILineBlocker[] VerticalLineBlockerData { get; protected set; }
        
    /// <summary>
    /// Walls between vertically adjacent cells, Width × (Height − 1) slots. The wall below (x, y)
    /// is at slot x + y × Width; with Width 7, the wall below (2, 3) is slot 23.
    /// </summary>
    public ILineBlocker[] HorizontalLineBlockerData { get; protected set; }

    #endregion LineBlocker

    #region Transform
        
    /// <summary>
    /// One Image per cell that shows the block sprite; a block's visual is found here by its
    /// GridCell.
    /// </summary>
    public Transform[,] Cells { get; protected set; }

    /// <summary>
    /// Glow overlay per cell: RefreshHighlight sets its sprite and alpha for chain members, and
    /// UpdateReleased makes it transparent.
    /// </summary>
    public Transform[,] AffectedCells { get; protected set; }

    /// <summary>
    /// Visual for each wall slot, filled by Shuffle(Level) only for blockers that block movement or
    /// combos; the other slots stay null.
    /// </summary>
    public Transform[] VerticalLineBlockerTransform { get; protected set; }

    public Transform[] HorizontalLineBlockerTransform { get; protected set; }

    #endregion Transform

    /// <summary>
    /// True for a cell when it, or a cell above it in the same column, holds a block that is not
    /// physics-affected; see UpdateCellBlockState.
    /// </summary>
    public bool[,] CellBlockState { get; protected set; }
        
    public DamageChain DamageChain { get; private set; }

    /// <summary>
    /// Blocks reported through BlockIsMoving; when BlockStoppedMoving empties the list, the board
    /// is checked for a dead end.
    /// </summary>
    public List<IBlock> MovingBlocks { get; private set; }

    public List<KeyValuePair<float, Point2>> DestroyList { get; protected set; }

    /// <summary>
    /// Counts blocks removed by chains in UpdateDestroy; neighbours destroyed through
    /// OnNeighbourDestroyed are not counted. Rebuild resets it.
    /// </summary>
    public int BlocksDestroyed { get; private set; }

    /// <summary>
    /// Set when UpdateDestroy finishes. Once no block is dropping, Update consumes it to run the
    /// win, loss, hazard and dead-end checks, then clears it.
    /// </summary>
    public bool TurnHasEnded { get; protected set; }

    public bool ShuffleInProgress { get; protected set; }

    /// <summary>
    /// Cleared at the start of each focused Update. Drop sets it when it refills a non-comet
    /// column, and UpdateDestroy sets it when it finishes, which moves turn-end handling to a later
    /// frame.
    /// </summary>
    public bool BlocksAreDropping { get; set; }

    /// <summary>
    /// Pulsing size recomputed each Update: 0.8 × CellWidth × (1.05 ± 0.05) at 6 rad/s, so a cell
    /// 100 units wide gives values from 80 to 88.
    /// </summary>
    public float WobbleSize { get; protected set; }
    #endregion
    #region ComboTypes
    /// <summary>
    /// Block types of the chain in input order; an empty chain is a single Unknown entry, which
    /// AddComboType replaces.
    /// </summary>
    public List<EBlockType> ComboTypes { get; protected set; }

    #region GameObject

    public EffectManager EffectManager { get; private set; }

    public EffectHelper EffectHelper { get; private set; }
    
    #endregion GameObject

    #endregion ComboTypes

    /// <summary>
    /// Start and Rebuild each create a fresh storage, so resources are not carried from one session
    /// to the next.
    /// </summary>
    public LevelResourceStorage LevelStorage { get; private set; }

    #region Methods

    #region Level

    /// <summary>
    /// Allocates every grid array from Width and Height and finds the named scene objects, which
    /// must exist or the member access throws. It also sizes the grid panel and the border icons to
    /// the screen. The board stays empty until Rebuild fills it.
    /// </summary>
    public void Start()
    {
        Instance = this;
        
        WinCondition = EWinCondition.Moves;

        BlockTypesOnBoard = new Dictionary<EBlockType, List<IBlock>>();

		// Unknown is the empty-chain placeholder that AddComboType replaces with the first real
		// type.
		ComboTypes = new List<EBlockType> { EBlockType.Unknown };

        // Init BaseBlock
        BaseBlock.Initialize();
        
        Data = new IBlock[Width, Height];
        // Only interior walls get slots: a 7×7 board has 6 × 7 = 42 vertical and 7 × 6 = 42
        // horizontal ones.
        VerticalLineBlockerData = new ILineBlocker[(Width - 1) * Height];
        HorizontalLineBlockerData = new ILineBlocker[Width * (Height - 1)];

        Cells = new Transform[Width, Height];
        AffectedCells = new Transform[Width, Height];
        ItemIndicators = new Image[Width, Height];

        VerticalLineBlockerTransform = new Transform[(Width - 1) * Height];
        HorizontalLineBlockerTransform = new Transform[Width * (Height - 1)];
        CellBlockState = new bool[Width, Height];

        CellsParent = GameObject.Find("Cells").transform;
        AffectedCellsParent = GameObject.Find("AffectedCells").transform;
        LineBlockersParent = GameObject.Find("LineBlockers").transform;
        ItemIndicatorsParent = GameObject.Find("ItemIndicators").transform;

        UpgradeHandler = FindObjectOfType<UpgradeHandler>();
        GridPanelRectTransform = GameObject.Find("GridPanel").GetComponent<RectTransform>();

        EffectManager = FindObjectOfType<EffectManager>();
        EffectHelper = new EffectHelper(this.EffectManager);

        MovingBlocks = new List<IBlock>();
        
        LineSegments = new List<GameObject>();

        LastGameSuccess = true;

        // The panel shrinks as the screen gets wider: 540 × clamp01(1 − (aspect − 0.46)). A
        // 1080×1920 screen has aspect 0.5625, giving 540 × 0.8975 ≈ 484.7; any aspect at or below
        // 0.46 keeps the full 540.
        var aspectRatio = (float)Screen.width / (float)Screen.height;
        var gridPanelSize = 540f * Mathf.Clamp01(1f - (aspectRatio - 0.46f));
        var gridPanel = GameObject.Find("GridPanel").GetComponent<RectTransform>();
        gridPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, gridPanelSize);
        gridPanel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, gridPanelSize);

        var leftBorder = GameObject.Find("LeftBorder");
        var leftGridLayoutGroup = leftBorder.GetComponent<GridLayoutGroup>();
        var rightBorder = GameObject.Find("RightBorder");
        var rightGridLayoutGroup = rightBorder.GetComponent<GridLayoutGroup>();
        var bottomBorder = GameObject.Find("BottomBorder");
        var bottomGridLayoutGroup = bottomBorder.GetComponent<GridLayoutGroup>();

        var rightBorderRect = rightBorder.GetComponent<RectTransform>();
        var borderHeight = rightBorderRect.rect.height;
        // Each side border is split into seven square icons sized from its height; the bottom
        // border is split the same way by its width.
        var cellHeight = borderHeight / 7;
        var cellSize = new Vector2(cellHeight, cellHeight);

        rightGridLayoutGroup.cellSize = cellSize;
        foreach (Transform child in rightBorder.transform)
            child.GetComponent<Image>().sprite = BaseBlock.Icons[EBlockType.FilledScene];

        var leftBorderRect = leftBorder.GetComponent<RectTransform>();
        borderHeight = leftBorderRect.rect.height;
        cellHeight = borderHeight / 7;
        cellSize = new Vector2(cellHeight, cellHeight);

        leftGridLayoutGroup.cellSize = cellSize;
        foreach (Transform child in leftBorder.transform)
            child.GetComponent<Image>().sprite = BaseBlock.Icons[EBlockType.FilledScene];

        var bottomBorderRect = bottomBorder.GetComponent<RectTransform>();
        var bottomBorderWidth = bottomBorderRect.rect.width;
        var bottomCellHeight = bottomBorderWidth / 7;
        var bottomCellSize = new Vector2(bottomCellHeight, bottomCellHeight);

        bottomGridLayoutGroup.cellSize = bottomCellSize;
        foreach (Transform child in bottomBorder.transform)
            child.GetComponent<Image>().sprite = BaseBlock.Icons[EBlockType.FilledScene];

        LevelStorage = new LevelResourceStorage();
    }

    /// <summary>
    /// Resets all per-session state and builds the board for level. It seeds the random generator,
    /// resets counters and queues, clears old visuals and recreates the cell objects, then fills
    /// walls and blocks through Shuffle(level).
    /// </summary>
    public void Rebuild(Level level)
    {
        Debug.Log("REBUILD!");
        // Comet levels seed UnityEngine.Random with the current comet ID, so the same ID replays
        // the same sequence of random draws; other levels seed from the tick count.
        if(level.AsteroidType != EAsteroidType.Comet)
            UnityEngine.Random.seed = Environment.TickCount;
        else
        {
            int seed = CometCalculator.GetCurrentCometID();
            UnityEngine.Random.seed = seed;
            this.CometID = seed;

            PlayerStats.Instance.PlayerStartedComet(this.CometID);
        }

        if (level != null)
            CurrentLevel = level;

        // A level without hazard types has none, so no earlier level's hazards run on.
        HazardManager.Instance.InitializeHazards((CurrentLevel.HazardTypes ?? new EHazardType[0]).ToList());

        WinCondition = CurrentLevel.WinCondition;
        MaxMoves = CurrentLevel.Moves;
        
        // The session time is computed for every level, but it only counts down when WinCondition
        // is Timer.
        int calculatedGameTime = CometConfig.Instance.GameTime;
        if (UnlockManager.Instance.IsResearchUnlocked(EResearchType.Comet))
        {
            calculatedGameTime += ResearchConfigManager.Instance.GetActiveConfig(EResearchType.Comet).Value1;
        }
        // TimeSpan(0, 0, s) takes seconds, so 90 becomes 1 minute 30.
        Timer = new TimeSpan(0, 0, calculatedGameTime); 
        
        Moves = 0;
        BlocksDestroyed = 0;

        BlockQueue.Clear();

        LastGameSuccess = true;
        UpgradeHandler.UpdateUI();

        //Reset all blocks
        BaseBlock.ResetBlockCounts();

        LevelStorage = new LevelResourceStorage();

        // Reset line blockers
        foreach (Transform lineBlocker in LineBlockersParent)
            GameObject.Destroy(lineBlocker.gameObject);

        // New empty arrays, because Shuffle(level) fills each slot from the new level's data, and
        // SpawnLineBlocker leaves a slot untouched when no wall type matches.
        VerticalLineBlockerData = new ILineBlocker[(Width - 1) * Height];
        HorizontalLineBlockerData = new ILineBlocker[Width * (Height - 1)];
        
        // Replaced rather than pruned; Shuffle(level) registers every block it spawns into this
        // new index.
        BlockTypesOnBoard = new Dictionary<EBlockType, List<IBlock>>();

        // DamageChain is created once and only cleared on later rebuilds, so the same instance
        // lives across sessions.
        if (DamageChain == null)
        {
            DamageChain = new DamageChain();
        }
        else
        {
            DamageChain.Clear();
        }

        GridInteractionState = EGridInteractionState.Idle;

        #region Pre-start
        
        IsPaused = false;

		if (AsteroidPreviewHandler.Instance)
		{
			AsteroidPreviewHandler.Instance.UpdateSessionTexts(CurrentLevel);
		}

        #endregion
        #region Available Block types

        if (AvailableBlockTypes == null)
        {
            AvailableBlockTypes = new List<BlockTypeSpawnProbability>();
        }
        else
        {
            AvailableBlockTypes.Clear();
        }

        foreach (var blockType in CurrentLevel.SpawnableBlockTypes)
        {
            if (blockType.SpawnBlockType)
                AvailableBlockTypes.Add(blockType);
        }

        if(PowerupUnlockUIHandler.Instance != null)
            PowerupUnlockUIHandler.Instance.UpdateIcons();

        #endregion
        // Destroys every item selection effect left from the previous session.
        UpdateItemDamagePreview(true);
        #region Clear grid

        // Unity defers Destroy to the end of the frame, so the old objects still exist while the
        // new ones are created below; the arrays are simply overwritten with the new transforms.
        foreach (Transform cell in Cells)
        {
            if (cell != null)
                GameObject.Destroy(cell.gameObject);
        }
        
        foreach (Transform cell in AffectedCells)
        {
            if (cell != null)
                GameObject.Destroy(cell.gameObject);
        }

        foreach (Image cell in ItemIndicators)
        {
            if (cell != null)
                GameObject.Destroy(cell.gameObject);
        }

        #endregion Clear grid

        #region Rebuild cells

        for (var y = 0; y < Data.GetLength(1); y++)
        {
            for (var x = 0; x < Data.GetLength(0); x++)
            {
                // Cells start with no sprite, which makes them transparent, and are sized from
                // CellHeight. Each centre is at PanelWidth / Width × (x + 0.5) − PanelWidth / 2:
                // with PanelWidth 700 and Width 7, column 0 sits at −300 and column 6 at 300. The
                // y value is negated so that row 0 is at the top.
                var cell = new GameObject("Cell", new [] { typeof(RectTransform) });
                cell.AddComponent<Image>();
                ChangeSprite(cell.transform, null);

                cell.transform.SetParent(CellsParent, false);
                Cells[x, y] = cell.transform;
                UpdateCellSize(Cells[x, y], CellHeight);
                cell.transform.localPosition = new Vector3(PanelWidth / Width * (x + 0.5f) - PanelWidth / 2f,
                                                            -((PanelHeight / Height * (y + 0.5f)) - PanelHeight / 2f), 0f);

                var affectedCell = new GameObject("AffectedCell", new []{typeof(RectTransform)});
                affectedCell.AddComponent<Image>();
                affectedCell.transform.SetParent(AffectedCellsParent, false);
                
                AffectedCells[x, y] = affectedCell.transform;

                AffectedCells[x, y].GetComponent<RectTransform>().localPosition =
                    new Vector3(PanelWidth / Width * (x + 0.5f) - PanelWidth / 2f, -((PanelHeight / Height * (y + 0.5f)) - PanelHeight / 2f), 0f);

                AffectedCells[x, y].GetComponent<RectTransform>().sizeDelta = new Vector2(CellHeight, CellHeight);
                AffectedCells[x, y].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0);

                // The indicator is centred at (x + 0.75, y + 0.25) in cell units, which is the
                // cell's upper-right quarter, and is 38% of the cell height.
                var itemIndicator = new GameObject("ItemIndicator", new[] { typeof(RectTransform) });
                ItemIndicators[x, y] = itemIndicator.AddComponent<Image>();
                ItemIndicators[x, y].color = new Color(1, 1, 1, 0);
                
                itemIndicator.transform.SetParent(ItemIndicatorsParent, false);
                itemIndicator.GetComponent<RectTransform>().localPosition =
                    new Vector3(PanelWidth / Width * (x + 0.75f) - PanelWidth / 2f, 
                                -(PanelHeight / Height * (y + 0.25f) - PanelHeight / 2f), 0f);
                itemIndicator.GetComponent<RectTransform>().sizeDelta = new Vector2(CellHeight * 0.38f, CellHeight * 0.38f);
            }
        }
        
        #endregion Rebuild cells
      
        #region Shuffle
        
        // Fills walls and blocks from the level and retries the blocks while the result is a dead
        // end.
        Shuffle(CurrentLevel);

        #endregion Shuffle

        #region SpecialSpawnCheck

        // Runs after Shuffle so that the rubble blocks it rewards already exist in
        // BlockTypesOnBoard.
        if (CurrentLevel.UsePredefinedDiamondCount)
            HideDiamondsInLevel();
        #endregion
        
        CameraHandler.Instance.SkipNextZoomUpdate = true;
    }

    /// <summary>
    /// Gives PredefinedDiamondCount rubble blocks a guaranteed diamond and every other rubble block
    /// a guaranteed None reward. A rubble's chance follows its RubbleLevel, because it is listed
    /// once per level in validRubbles: with A at level 1 and B at level 3 the list is [A, B, B, B],
    /// so one diamond lands on B three times in four. No rubble gets two diamonds, and the loop
    /// stops early when there are fewer eligible rubbles than diamonds.
    /// </summary>
    private void HideDiamondsInLevel()
    {
        var diamondCount = CurrentLevel.PredefinedDiamondCount;
        if (diamondCount > 0 && BlockTypesOnBoard.ContainsKey(EBlockType.Rubble))
        {
            // Every block indexed under Rubble must be a RubbleBlock, or the cast throws.
            List<RubbleBlock> rubbles = BlockTypesOnBoard[EBlockType.Rubble].ToList().ConvertAll(p => (RubbleBlock)p);
            List<RubbleBlock> validRubbles = new List<RubbleBlock>();
            foreach (var rubble in rubbles)
            {
                for (int i = 0; i < rubble.RubbleLevel; i++)
                {
                    validRubbles.Add(rubble);
                }
            }

            while (validRubbles.Count > 0 && diamondCount > 0)
            {
                //pick a random one, we want to spread them 
                int idx = UnityEngine.Random.Range(0, validRubbles.Count);
                var selection = validRubbles[idx];
                selection.SetGuaranteedReward(new Reward(ERewardType.Diamond, 1, EBlockType.Empty));
                diamondCount--;
                //remove all occurences
                while (validRubbles.Remove(selection)) { }
                rubbles.Remove(selection);//to make sure we don't reset that rubble
                Debug.Log("placed a diamond at:" + selection.GridCell);
            }
            // The rubbles left in this list were not picked, so their reward is set to None
            // explicitly; rubble at level 0 always ends up here.
            for (int i = 0; i < rubbles.Count; i++)
            {
                rubbles[i].SetGuaranteedReward(new Reward(ERewardType.None, 0, EBlockType.Empty));
            }
        }
    }

    /// <summary>
    /// Adds to the move budget, which raises MovesLeft by the same amount.
    /// </summary>
    public void IncreaseMaxMoves(int value)
    {
        MaxMoves += value;
    }

    /// <summary>
    /// Comet step. It unfreezes all items, moves every block one row up toward y = 0, and spawns a
    /// random block in each bottom-row cell, offset one cell down so it slides in. Rows are walked
    /// from the top, so each block moves into a cell whose occupant has already moved up; in row 0
    /// the occupant is replaced, after it has been removed from BlockTypesOnBoard.
    /// </summary>
    private void PushBlocksUpwards()
    {
		var blocks = Data;
		int blockCountX = blocks.GetLength(0);
		int blockCountY = blocks.GetLength(1);

		for (int x = 0; x < blockCountX; x++)
		{
			for (int y = 0; y < blockCountY; y++)
			{
				var block = blocks[x, y];
				if (block != null) { 
					if (block.IsItem)
					{
						((BaseItemBlock)block).FreezeInPlace = false;
					}
				}
			}
		}
        for (var y = 0; y < Height; y++)
        {
            for (var x = 0; x < Width; x++)
            {
                var block = Data[x, y];
                //here we delete from both data structures, because the move operation will put it back into the 
                //block on board list.
                if(y == 0 && block != null && BlockTypesOnBoard.ContainsKey(block.BlockType))
                {
                    BlockTypesOnBoard[block.BlockType].Remove(block);
                }
                if (block != null && y > 0)
                    block.Move(new Point2(block.GridCell.X, block.GridCell.Y - 1), clearOldCell: true, forceMove: true, clearSprite: true);
                // The bottom cell was vacated by the move just above in the same iteration, so
                // this spawn does not overwrite a block.
                if (y == Height - 1)
                    SpawnRandomBlock(new Point2(x, y), spawnPosition: Point2.UnitY);
            }
        }
	}

    /// <summary>
    /// Each frame it refreshes the layout values. Unless the game is paused or the camera is not
    /// focused, it then lets blocks fall or update, computes IsEnabled, runs the input state and
    /// ticks the timer. Once nothing is dropping, it handles comet pushes and the end of a turn.
    /// </summary>
    public void Update()
    {
        // Layout values are refreshed even while paused, so touch mapping and Rebuild use the
        // current panel size.
        PanelX = GridPanelRectTransform.position.x;
        PanelY = GridPanelRectTransform.position.y;
        
        PanelWidth = GridPanelRectTransform.rect.width;
        PanelHeight = GridPanelRectTransform.rect.height;

        CellWidth = GridPanelRectTransform.rect.width / Width;
        CellHeight = GridPanelRectTransform.rect.height / Height;

        WobbleSize = (CellWidth * (1.05f + Mathf.Sin(Time.time * 6.0f) * 0.05f)) * 0.8f;
        // Skip everything if the game is paused
        if (IsPaused || CameraHandler.Instance.CameraMode != ECameraMode.Focus)
            return;

        BlocksAreDropping = false;

        // Update grid blocks
        for (int y = 0; y < Data.GetLength(1); y += 1)
        {
            for (int x = 0; x < Data.GetLength(0); x += 1)
            {
                // Empty cells and frozen items go through Drop, which walks up the column; every
                // other block gets its own Update. Drop returns at once in the Destroy state, so
                // nothing falls while a chain is resolving.
                if (Data[x, y] == null || (Data[x, y].IsItem && ((BaseItemBlock)Data[x, y]).FreezeInPlace))
                    Drop(new Point2(x, y));
                else
                {
                    Data[x, y].Update();
                }

                // UpdateCellBlockState recomputes the whole column, so one call per column, from
                // row 0, is enough.
                if (y == 0)
                    UpdateCellBlockState(new Point2(x, y));

            }
        }
        if (CameraHandler.Focus == null)
        {
            IsEnabled = false;
        }
        else
        {
            Asteroid = CameraHandler.Focus;
            // Asteroid follows the camera's focus, so damage, wins and losses go to whichever
            // asteroid is focused.
            IsEnabled = (Asteroid.GameState == EGameState.Moving) && (MessageBox.OpenMessageBoxes <= 0);
        }
        
        if (IsEnabled)
        {
            #region Input handling

            switch (GridInteractionState)
            {
                case EGridInteractionState.Idle:
                    UpdateIdle();
                    break;
                case EGridInteractionState.Drag:
                    UpdateDrag();
                    break;
                case EGridInteractionState.Released:
                    UpdateReleased();
                    break;
                case EGridInteractionState.Destroy:
                    UpdateDestroy();
                    break;
            }

            #endregion
            
            #region Time calculation

            UpdateTimer();

            #endregion
            
			if(AsteroidPreviewHandler.Instance)
	            AsteroidPreviewHandler.Instance.UpdateSessionTexts(CurrentLevel);


            // BlocksAreDropping was cleared at the top of this frame and is set again by any Drop
            // that refilled cells or by UpdateDestroy finishing, so this block runs only on a
            // settled frame.
            if (!BlocksAreDropping)
            {
                // Comet levels get no blocks from the top (see Drop); new rows come from the
                // bottom instead. The board rises whenever no physics-affected block sits in row
                // 0, which happens once chains and falling have emptied the top row. Loss is
                // checked on every settled frame here, because comets skip the turn-based win
                // check below.
                if (CurrentLevel.AsteroidType == EAsteroidType.Comet)
                {

                    //Check if we have room for pushing all the blocks above us.
                    bool shouldMove = true;
                    for (int i = 0; i < Width; i++)
                    {
                        if (Data[i, 0] != null && Data[i, 0].IsPhysicsAffected)
                        {
                            shouldMove = false;
                        }
                    }
                    if (shouldMove)
                    {
                        PushBlocksUpwards();
                    }
                    // Check if the loose condition is met
                    if (CheckLooseCondition())
                        LoseGame();


                }

				// At turn end, non-comet levels check the win before the loss, so a last move that
				// completes the objectives wins even with no moves left. Items frozen by
				// UpdateDestroy are released here.
				if(TurnHasEnded)
				{
					if (CurrentLevel.AsteroidType != EAsteroidType.Comet) { 
	                    // Check if the win condition is met
	                    if (CheckObjectives())
	                        WinGame();
	                    else if (CheckLooseCondition())
	                        LoseGame();
					}
 
                    for (int x = 0; x < Data.GetLength(0); x += 1)
                    {
                        for (int y = 0; y < Data.GetLength(1); y += 1)
                        {
                            var item = Data[x, y] as BaseItemBlock;
                            if (item != null)
                            {
                                item.FreezeInPlace = false;
                            }
                        }
                    }

                    // Hazards act and a dead end is reshuffled only after a turn in which no
                    // power-up was used; PowerupUsed is reset either way.
                    if (HazardManager.Instance != null && !UpgradeHandler.PowerupUsed)
                    {
                        HazardManager.Instance.UpdateHazards(this);
                        if (DetectDeadEnd())
                            Shuffle();
                    }
                    
                    UpgradeHandler.PowerupUsed = false;
					TurnHasEnded = false;
				}

            }
        }
    }
    
    #region Make game play like its backwards

    /// <summary>
    /// Clears the chain and effects before telling the asteroid it has been won. IsEnabled is
    /// cleared to stop input for the rest of this frame; the next focused Update recomputes it from
    /// the asteroid's state.
    /// </summary>
    private void WinGame()
    {
        LastGameSuccess = true;
        CleanUp();

        //set win state of first AsteroidHandler, the one on top.
        this.Asteroid.TriggerWinCondition();

        IsEnabled = false;
    }

    /// <summary>
    /// A comet run ends with resources, a score and the comet result window. Other levels record a
    /// failed attempt and show the out-of-moves window, which is also used when the timer runs out.
    /// </summary>
    private void LoseGame()
    {
        CleanUp();
        IsEnabled = false;

        if(this.Asteroid.Level.AsteroidType == EAsteroidType.Comet)
        {
            Asteroid.AddFinishLevelResources();
            PlayerStats.Instance.PlayerFinishComet((int)this.Asteroid.Score);
            
            CometResultWindow window = WindowManager.Instance.ShowWindow<CometResultWindow>();
            window.InitValues(this.Asteroid);
        }
        else
        {
            PlayerStats.Instance.PlayerFinishedLevel(this.Asteroid.Level, false);
            OutOfMovesWindow window = WindowManager.Instance.ShowWindow<OutOfMovesWindow>();
            window.InitValues(this.Asteroid);
        }
    }

    /// <summary>
    /// True only when the level has at least one objective and every non-null objective reports its
    /// condition met. Null entries count as met, and a level without objectives can never be won
    /// here.
    /// </summary>
    public bool CheckObjectives()
    {
        if (CurrentLevel == null || CurrentLevel.Objectives == null)
            return false;

        if (CurrentLevel.Objectives.Length == 0)
            return false;

        foreach (var objective in CurrentLevel.Objectives)
        {
            if (objective != null && !objective.CheckObjectiveCondition())
                return false;
        }

        return true;
    }

    /// <summary>
    /// In Timer mode it loses when the timer is at or below zero, and in Moves mode when MovesLeft
    /// is at or below zero; any other WinCondition never loses here.
    /// </summary>
    private bool CheckLooseCondition()
    {   
        if(WinCondition == EWinCondition.Timer)
			if (Timer.TotalMilliseconds <= 0)
                return true;

		if (WinCondition == EWinCondition.Moves && MovesLeft <= 0)
            return true;

        return false;
    }

    /// <summary>
    /// Returns the amount of the first CollectOrDestroy objective for Diamond blocks, or 0 when
    /// there is none.
    /// </summary>
    public int GetDiamondsByObjective()
    {
        foreach (var objective in CurrentLevel.Objectives)
        {
            if(objective != null && objective.ObjectiveType == EObjectiveType.CollectOrDestroy && 
                objective.BlockType == EBlockType.Diamond)
            {
                return objective.Amount;
            }
        }

        return 0;
    }

    #endregion Make game play like its backwards

    public void UpdateCellSize(Transform cell, float size)
    {
        cell.GetComponent<RectTransform>().sizeDelta = new Vector2(size, size);
    }

    /// <summary>
    /// Ends any chain in progress: the state goes back to Idle, the chain is emptied, the
    /// multiplier is reset, all effects are removed and the low-time flash is stopped.
    /// </summary>
    public void CleanUp()
    {
        GridInteractionState = EGridInteractionState.Idle;
        DamageChain.Clear();

        Player.UpdateMultiplier(0);

        EffectManager.RemoveAll();

        if (FlashPostEffect.Instance.IsFlashing)
            FlashPostEffect.Instance.StopFlashSin();
    }

    /// <summary>
    /// Turns a screen point (pixels from the bottom-left) into GridPanel coordinates in its rect
    /// units, measured from the panel's top-left with y going down. False outside the panel.
    /// </summary>
    public bool ToGUICoords(Vector2 screenPos, out Vector2 local)
    {
        // Example with scaleFactor 2, a panel position x of 500 and rect.xMin −270: a touch at x
        // 300 gives (300 − 500) / 2 + 270 = 170 units from the panel's left edge. The Canvas is
        // looked up by name on every call.
        float scale = GameObject.Find("Canvas").GetComponent<Canvas>().scaleFactor;
        Rect rect = GridPanelRectTransform.rect;
        Vector3 pivot = GridPanelRectTransform.position;

        local = new Vector2((screenPos.x - pivot.x) / scale - rect.xMin, rect.yMax - (screenPos.y - pivot.y) / scale);

        return local.x >= 0f && local.y >= 0f && local.x < rect.width && local.y < rect.height;
    }

    /// <summary>
    /// The cell under a screen point, e.g. a dragged power-up icon's position.
    /// </summary>
    public bool GetGridCellFromPoint(Vector3 point, out Point2 gridCell)
    {
        Vector2 local;
        bool onPanel = ToGUICoords(point, out local);

        // The cast truncates toward zero, so a point slightly left of or above the panel maps to
        // column or row 0; the onPanel result is what rejects it. Example: local (150, 40) with
        // cells 100 units wide gives cell (1, 0).
        gridCell = new Point2((int)(local.x / CellWidth), (int)(local.y / CellHeight));

        return onPanel && gridCell.X < Width && gridCell.Y < Height;
    }

    #region Update methods
    
    /// <summary>
    /// Starts a chain when a touch begins over the panel on a mineable block and no window is open.
    /// It hints the neighbours and adjacent walls the block could connect to, then switches to
    /// Drag; any other touch leaves the state Idle.
    /// </summary>
    private void UpdateIdle()
    {
        Vector2 vec;
        if (InputHandler.InputState == EInputState.BeginTouch && ToGUICoords(InputHandler.LastTouchPosition, out vec))
        {
            if (!WindowManager.Instance.HasActiveWindow)
            {
                var gridCellX = (int)(vec.x / CellWidth);
                var gridCellY = (int)(vec.y / CellHeight);

                var gridCell = new Point2(gridCellX, gridCellY);

                if (gridCellX < Width && gridCellY < Height)
                {
                    var block = Data[gridCell.X, gridCell.Y];

                    if (block != null && block.IsMineable)
                    {
                        AddToCombo(block);
                        
                        foreach (var neighbour in FindAdjacentCells(block))
                        {
                            // With ignoreBlockTypes true, only geometry (board edges, walls and
                            // diagonal blockers) decides which neighbours are hinted.
                            if (CanConnectBlocks(block, neighbour, true))
                            {
                                neighbour.ReceiveComboTouch(block.BlockType);
                            }
                        }

                        foreach (var lineBlocker in FindAdjacentLineBlocker(block.GridCell))
                        {

                            lineBlocker.ReceiveComboTouch(block.BlockType);

                        }
                        
                        GridInteractionState = EGridInteractionState.Drag;
                    }

                }
            }
        }
    }

    /// <summary>
    /// Each frame it tries to add the block under the finger and tries to remove the last block
    /// when the finger moves back. It then updates the multiplier, eases the damage preview, and
    /// releases the chain on touch end or when a window opens.
    /// </summary>
    private void UpdateDrag()
    {
        var lastBlock = DamageChain.LastInput();

        Vector2 vec;
        if (ToGUICoords(InputHandler.LastTouchPosition, out vec))
        {
            var gridCellX = (int)(vec.x / CellWidth);
            var gridCellY = (int)(vec.y / CellHeight);

            var gridCell = new Point2(gridCellX, gridCellY);

            if (gridCell.X < Width && gridCell.Y < Height)
            {
                var block = Data[gridCell.X, gridCell.Y];

                // The candidate must touch the last chain block, must not already be in the chain,
                // and must pass CanConnectBlocks with the type rules applied.
                if ((lastBlock.IsNeighbor(block)) && !DamageChain.ContainsInput(block) && CanConnectBlocks(lastBlock, block, false))
                {
                    // The finger must also be near the cell centre, within 0.4 of Screen.width /
                    // Width pixels, where the integer division happens first. On a 1080-wide
                    // screen with Width 7 that is 154 × 0.4 = 61.6 pixels.
                    if (Vector2.Distance(Cells[block.GridCell.X, block.GridCell.Y].position, InputHandler.LastTouchPosition) < Screen.width / Width * 0.4f)
                    {
                        foreach (var neighbour in FindAdjacentCells(block))
                        {
                            if (CanConnectBlocks(block, neighbour, true))
                            {
                                neighbour.ReceiveComboTouch(block.BlockType);
                            }
                        }

                        foreach (var lineBlocker in FindAdjacentLineBlocker(block.GridCell))
                        {
                            lineBlocker.ReceiveComboTouch(block.BlockType);
                        }

                        Point2 offset = block.GridCell - DamageChain.LastInput().GridCell;
                        // The link angle is the offset's direction plus 90 degrees, rounded. (1,
                        // 0) gives 90 and (0, 1) gives 180, both multiples of 90, so they use the
                        // straight connector; (1, 1) gives 135 and uses the diagonal one. The
                        // effect is placed on the previous block's cell.
                        var tmpAngle = (float)Math.Round(Mathf.Atan2(offset.Y, offset.X) * Mathf.Rad2Deg + 90);

                        SpriteSheetAni spriteSheetAni = tmpAngle % 90 != 0 ? EffectManager.ConnectorDiagonal : EffectManager.ConnectorEven;

                        var effect = EffectManager.AddEffect(spriteSheetAni, false, Cells[lastBlock.GridCell.X, lastBlock.GridCell.Y].position);
                        effect.transform.Rotate(Vector3.back, tmpAngle);
                        LineSegments.Add(effect);

                        AddToCombo(block);
                    }
                }
            }
            // Backtracking: when neither of the last two chain blocks is blocked, and the finger
            // is closer to the second-to-last cell than 0.6 times its distance to the last cell,
            // the last block is removed. Example: 100 units from the last cell and 50 from the one
            // before gives 50 < 60, so it is removed.
            var pos1 = Cells.At(DamageChain.LastInput().GridCell).position;
            var pos2 = Cells.At(DamageChain.LastInput(1).GridCell).position;

            if (!DamageChain.LastInput().IsBlocked && !DamageChain.LastInput(1).IsBlocked && Vector2.Distance(pos2, InputHandler.LastTouchPosition) < Vector2.Distance(pos1, InputHandler.LastTouchPosition) * 0.6f)
            {
                foreach (var neighbour in FindAdjacentCells(DamageChain.LastInput()))
                {
                    if (CanConnectBlocks(lastBlock, neighbour, true))
                    {
                        neighbour.EndComboTouch(DamageChain.LastInput().BlockType);
                    }
                }

                foreach (var lineBlocker in FindAdjacentLineBlocker(lastBlock.GridCell))
                {
                    lineBlocker.EndComboTouch(lastBlock.BlockType);
                }


                RemoveFromCombo(DamageChain.LastInput());
                var lineSegment = LineSegments.Last();
                LineSegments.Remove(lineSegment);
                Destroy(lineSegment);
            }
        }

        // The multiplier follows the chain length; damagePreview moves a sixth of the way toward
        // the chain's damage and never goes below 0.
        Player.UpdateMultiplier(DamageChain.InputLength());

        damagePreview = Mathf.Max(0, damagePreview + (DamageChain.CalculateDamage() - damagePreview) / damagePreviewTweenSpeed);

        // A window opening mid-drag releases the chain just as lifting the finger does.
        if (InputHandler.InputState == EInputState.EndTouch || WindowManager.Instance.HasActiveWindow)
            GridInteractionState = EGridInteractionState.Released;
    }
    
    // Update seleceted blocks
    public void UpdateReleased(bool useMove = true, bool destroyChain = true)
    {
		// Notify the tutorial manager that a new move was executed (if the tutorial is active); a
		// dragged power-up is a one-block chain and always plays.
		bool tutorialAllowedToPlay = (DamageChain.inputChain.Count == 0) || DamageChain.inputChain[0].IsPowerup || TutorialManager.Instance.TryExecuteBoardMove(DamageChain.inputChain.Count, DamageChain.inputChain[0].BlockType, DamageChain.inputChain[0].GridCell);
        //cancel the damage preview
        damagePreview = 0.0f;
        {
            // This first pass hides the glow on every occupied cell. Next, the item damage preview
            // is cleared, and walls and blocks are told about the release along with whether the
            // tutorial allowed the move.
            IBlock[,] data = Data;
            int length0 = data.GetLength(0);
            int length1 = data.GetLength(1);
            for (int x = 0; x < length0; x += 1)
            {
                for (int y = 0; y < length1; y += 1)
                {
                    IBlock block = data[x, y];
					if (block != null) { 
						AffectedCells[block.GridCell.X, block.GridCell.Y].GetComponent<Image>().color = new Color(1, 1, 1, 0);
                    }
                }
            }
        }

        UpdateItemDamagePreview(true);

        foreach (var lineBlocker in HorizontalLineBlockerData)
        {
            if (lineBlocker != null)
            {
                lineBlocker.Released(tutorialAllowedToPlay);
            }
        }

        foreach (var lineBlocker in VerticalLineBlockerData)
        {
            if (lineBlocker != null)
            {
                lineBlocker.Released(tutorialAllowedToPlay);
            }
        }

        {
            IBlock[,] data = Data;
            int length0 = data.GetLength(0);
            int length1 = data.GetLength(1);
            for (int x = 0; x < length0; x += 1)
            {
                for (int y = 0; y < length1; y += 1)
                {
                    IBlock block = data[x, y];
                    if (block != null)
                        block.Released(tutorialAllowedToPlay);
                }
            }

            // With destroyChain false, the chain and GridInteractionState are left as they are for
            // the caller. Otherwise an allowed move costs a move only while Moves is below
            // MaxMoves and useMove is set (with MaxMoves 20 and Moves 20 it stays at 20), and the
            // chain is resolved; a refused move discards the chain and returns to Idle.
            if (destroyChain)
            {
                if (tutorialAllowedToPlay)
                {
                    if (Moves < MaxMoves && useMove)
                        Moves += 1;

                    DestroyCurrentChain(true);
                }
                else
                {
                    EffectManager.RemoveAll();

                    // Reset all combo types to unknown
                    ResetComboTypes();

                    ClearCurrentChain();
                }
            }

            Player.UpdateMultiplier(0);
        }
	}

    /// <summary>
    /// The asteroid takes the chain's whole damage at once, before any block is removed; switching
    /// to Destroy hands the chain to UpdateDestroy on the following Updates.
    /// </summary>
    public void DestroyCurrentChain(bool doDamageOnAsteroid)
    {
        if (doDamageOnAsteroid)
        {
            Asteroid.ReceiveDamage(DamageChain.CalculateDamage());
            Asteroid.SpawnEffectAtRandomLocation();
        }
            
        GridInteractionState = EGridInteractionState.Destroy;
    }

    /// <summary>
    /// Drops the chain without dealing damage or removing blocks.
    /// </summary>
    public void ClearCurrentChain()
    {
        DamageChain.Clear();
        GridInteractionState = EGridInteractionState.Idle;
    }

    /// <summary>
    /// Type and length of the current run of same-type plain blocks destroyed in this destroy
    /// phase, used to decide where items spawn.
    /// </summary>
    private EBlockType curComboType = EBlockType.Unknown;
    private int comboIndex;
    /// <summary>
    /// Resolves the chain in batches. Every 0.05 s it takes the elements that
    /// DamageChain.RemoveLowestTimeIndex returns and applies their damage, so at 60 fps a batch
    /// runs about every third frame. When the chain is empty and the delay has passed, it ages all
    /// blocks, spawns the recorded items, ends the turn and returns to Idle.
    /// </summary>
    private void UpdateDestroy()
    {
        if (comboIndex == 0)
        {
            if (BlocksToSpawn == null)
            {
                BlocksToSpawn = new Dictionary<Point2, EBlockType>();
            }
            else
            {
                BlocksToSpawn.Clear();
            }
        }
        if ((DamageChain.DamageLength() > 0 || counter > 0))
        {
            if (counter <= 0)
            {
                var toInvestigate = DamageChain.RemoveLowestTimeIndex();

                foreach (var element in toInvestigate)
                {
                    var block = element.BlockToDestroy;
                    if (block != null)
                    {
                        block.DecreaseHealth(element.Damage);
                        if (block.Health <= 0)
                        {
                            // Blocks killed directly by the chain may earn an item and notify
                            // their neighbours; blocks killed through an item (DestroyedBy set)
                            // only play the element's effect.
                            if(element.DestroyedBy == null)
                            {
                                #region track spawning of blocks
                                // Only plain blocks whose item is unlocked count toward an item,
                                // and the run restarts when the type changes. Every
                                // MinChainLength-th block of a run records its cell: with
                                // MinChainLength 3, seven golds in a row record cells 3 and 6,
                                // while gold, gold, water, gold records nothing. A cell that is
                                // already recorded keeps its first item.
                                if (!block.IsItem && 
                                    UnlockManager.Instance.IsItemUnlocked(block.BlockSpawnedOnDestroy))
                                {
                                    if (curComboType != block.BlockType)
                                    {
                                        curComboType = block.BlockType;
                                        comboIndex = 0;
                                    }
                                    comboIndex++;

                                    var itemConfig = ItemConfigManager.Instance.GetActiveConfig(block.BlockSpawnedOnDestroy);
                                    if (comboIndex > 0 && itemConfig.MinChainLength > 0 &&
                                        comboIndex % itemConfig.MinChainLength == 0)
                                    {
                                        if (block.BlockSpawnedOnDestroy != EBlockType.Unknown &&
                                            !BlocksToSpawn.ContainsKey(block.GridCell))
                                        {
                                            BlocksToSpawn.Add(block.GridCell, block.BlockSpawnedOnDestroy);
                                        }

                                    }
                                }
                                #endregion
                                BlocksDestroyed += 1;
                                DestroyBlock(block.GridCell);

                                // Neighbours are told about the destruction and are removed if
                                // that brought their health to 0. They are not counted in
                                // BlocksDestroyed and do not notify their own neighbours.
                                var neighbours = FindAdjacentCells(block);
                                foreach (var adjacentBlock in neighbours)
                                {
                                    adjacentBlock.OnNeighbourDestroyed();
                                    if (adjacentBlock.Health <= 0)
                                    {
                                        DestroyBlock(adjacentBlock.GridCell);
                                    }
                                }
                            }
                            else
                            {
                                EffectHelper.CreateEffectForDamageElement(element);
                                BlocksDestroyed += 1;
                                
                                //destroy the item
                                DestroyBlock(block.GridCell, false);
                                //don't destory the neighbours, only the ones in plane.
                            }
                        }
                    }
                    else
                    {
                        EffectHelper.CreateEffectForDamageElement(element);
                    }

                    // Decrease line blocker
                    foreach (var lineBlocker in FindAdjacentLineBlocker(element.Position))
                    {
                        // Every element, with or without a block, takes 1 health from each
                        // adjacent movement-blocking wall; FindAdjacentLineBlocker returns no
                        // other kind of wall.
                        lineBlocker.DecreaseHealth(1);

                        if (lineBlocker.Health <= 0)
                            DestroyLineBlocker(lineBlocker.LineBlockerOrientation, lineBlocker.Index);
                    }
                }

                EffectManager.DestroyFirstEffect();

                counter = 0.05f;
            }
            else
            {
                counter -= Time.deltaTime;
            }
        }
        else
        {
            // Increase turns alive
            {
                IBlock[,] data = Data;
                int length0 = data.GetLength(0);
                int length1 = data.GetLength(1);
                for (int x = 0; x < length0; x += 1)
                {
                    for (int y = 0; y < length1; y += 1)
                    {
                        IBlock block = data[x, y];
                        if (block != null)
                            block.IncreaseTurnsAlive();
                    }
                }
            }

            // Items spawn in place without a falling animation and are frozen, so Drop leaves them
            // in the cell where the chain earned them until Update releases them at turn end.
            foreach (var item in BlocksToSpawn)
            {
                var block = SpawnBlock(item.Key, item.Value, skipFallingAnimation: true);
                if (block.IsItem)
                {
                    ((BaseItemBlock)block).FreezeInPlace = true;
                }
            }

            // We're done here
            counter = 0;
            // Resetting comboIndex to 0 also makes the next destroy phase clear BlocksToSpawn on
            // its first frame.
            comboIndex = 0;
            curComboType = EBlockType.Unknown;
            TurnHasEnded = true;
            // Setting this after the frame's drop pass keeps Update from handling the turn end in
            // the same frame.
            BlocksAreDropping = true;
            GridInteractionState = EGridInteractionState.Idle;

            // Reset all combo types to unknown
            ResetComboTypes();

            DamageChain.Clear();
            ClearAllItemIndicators();
        }
    }
    
    /// <summary>
    /// Removes the block at gridCell from the index and from Data before calling its OnDestroy. It
    /// optionally plays the block type's destruction effect at the cell and destroys any child
    /// objects of the cell. It returns the effect, or null when no effect was made or the cell was
    /// empty.
    /// </summary>
    public GameObject DestroyBlock(Point2 gridCell, bool createEffect = true)
    {
        GameObject effect = null;
        var block = Data[gridCell.X, gridCell.Y];

        if (block != null)
        {
            if (BlockTypesOnBoard.ContainsKey(block.BlockType))
            {
                BlockTypesOnBoard[block.BlockType].Remove(block);
            }

            ChangeSprite(Data[gridCell.X, gridCell.Y], null);
            Data[gridCell.X, gridCell.Y] = null;

            block.OnDestroy();
        }

        if (createEffect && block != null)
        {
            effect = EffectManager.AddEffect(EffectManager.GetEffectByBlockType(block.BlockType), true, Cells.At(gridCell).position);
            effect.transform.rotation = Quaternion.Euler(Vector3.zero);
        }

        foreach (Transform child in Cells[gridCell.X, gridCell.Y])
            GameObject.Destroy(child.gameObject);

        return effect;
    }
    
    /// <summary>
    /// When Random is passed, it picks a random index below the number of EBlockType names. It then
    /// destroys up to count random blocks of that one type; if no block of that type is on the
    /// board, nothing happens.
    /// </summary>
    public void DestroyRandomBlock(int count = 1, EBlockType blockType = EBlockType.Random)
    {
        if (blockType == EBlockType.Random)
            blockType = (EBlockType)UnityEngine.Random.Range(0, Enum.GetNames(typeof(EBlockType)).Length);

        for (var i = 0; i < count; i++)
        {
			if (BlockTypesOnBoard.ContainsKey(blockType) && (BlockTypesOnBoard[blockType].Count > 0)) {
                DestroyBlock(BlockTypesOnBoard[blockType].Random().GridCell);
            }
        }
    }

    /// <summary>
    /// Chooses evenly among the resource types present, not among blocks: with 10 Gold blocks and 1
    /// Water block on the board, the Water block is hit half the time. Returns the cleared cell, or
    /// Point2.Zero when there are no resource blocks.
    /// </summary>
    public Point2 DestroyRandomResource()
    {
        EBlockType[] resourceBlocks = new EBlockType[] {EBlockType.Deuterium, EBlockType.Gold, EBlockType.Water, EBlockType.Minerals, EBlockType.Crystal};

        List<EBlockType> existingTypes = new List<EBlockType>();
        for (int i = 0; i < resourceBlocks.Length; i++)
        {
            if (BlockTypesOnBoard.ContainsKey(resourceBlocks[i]) && BlockTypesOnBoard[resourceBlocks[i]].Count > 0)
            {
                existingTypes.Add(resourceBlocks[i]);
            }
        }
        if (existingTypes.Count > 0)
        {
            EBlockType selectedType = existingTypes[UnityEngine.Random.Range(0, existingTypes.Count)];
            var gridCell = BlockTypesOnBoard[selectedType].Random().GridCell;
            DestroyBlock(gridCell);
            return gridCell;
        }
        else
            return Point2.Zero;

    }
    /// <summary>
    /// Empties the wall slot and hides its sprite; slots without a visual have a null transform,
    /// which ChangeSprite ignores.
    /// </summary>
    public void DestroyLineBlocker(ELineBlockerOrientation lineBlockerOrientation, int index)
    {
        switch (lineBlockerOrientation)
        {
            case ELineBlockerOrientation.Horizontal:
                HorizontalLineBlockerData[index] = null;
                ChangeSprite(HorizontalLineBlockerTransform[index], null);
                break;
            case ELineBlockerOrientation.Vertical:
                VerticalLineBlockerData[index] = null;
                ChangeSprite(VerticalLineBlockerTransform[index], null);
                break;
        }
    }

    /// <summary>
    /// Collects occupied neighbours: the four orthogonal ones not cut off by a movement-blocking
    /// wall, plus, when asked, the diagonal ones not blocked on both L-shaped routes. With
    /// includeOtherBlockTypes false, only blocks of the same BlockType are kept. The order is left,
    /// right, up, down, then the diagonals.
    /// </summary>
    public List<IBlock> FindAdjacentCells(IBlock block, bool includeOtherBlockTypes = true, bool includeDiagonalBlocks = false)
    {
        var adjacentBlocks = new List<IBlock>();

        var left = Left(block.GridCell);

        if (left != null && !HasLeftWall(block.GridCell))
            if (includeOtherBlockTypes || block.BlockType == left.BlockType)
                adjacentBlocks.Add(left);

        var right = Right(block.GridCell);

        if (right != null && !HasRightWall(block.GridCell))
            if (includeOtherBlockTypes || block.BlockType == right.BlockType)
                adjacentBlocks.Add(right);

        var up = Up(block.GridCell);

        if (up != null && !HasUpWall(block.GridCell))
            if (includeOtherBlockTypes || block.BlockType == up.BlockType)
                adjacentBlocks.Add(up);

        var down = Down(block.GridCell);

        if (down != null && !HasDownWall(block.GridCell))
            if (includeOtherBlockTypes || block.BlockType == down.BlockType)
                adjacentBlocks.Add(down);

        if (includeDiagonalBlocks)
        {
            var upLeft = UpLeft(block.GridCell);

            if (upLeft != null && !IsUpLeftBlocked(block.GridCell))
                if (includeOtherBlockTypes || block.BlockType == upLeft.BlockType)
                    adjacentBlocks.Add(upLeft);

            var upRight = UpRight(block.GridCell);

            if (upRight != null && !IsUpRightBlocked(block.GridCell))
                if (includeOtherBlockTypes || block.BlockType == upRight.BlockType)
                    adjacentBlocks.Add(upRight);

            var downLeft = DownLeft(block.GridCell);

            if (downLeft != null && !IsDownLeftBlocked(block.GridCell))
                if (includeOtherBlockTypes || block.BlockType == downLeft.BlockType)
                    adjacentBlocks.Add(downLeft);

            var downRight = DownRight(block.GridCell);

            if (downRight != null && !IsDownRightBlocked(block.GridCell))
                if (includeOtherBlockTypes || block.BlockType == downRight.BlockType)
                    adjacentBlocks.Add(downRight);
        }

        return adjacentBlocks;
    }

    /// <summary>
    /// Returns only walls that block movement, because LeftWall and its siblings return null for
    /// any other wall.
    /// </summary>
    public List<ILineBlocker> FindAdjacentLineBlocker(Point2 gridCell)
    {
        var adjacentLineBlocker = new List<ILineBlocker>();

        var left = LeftWall(gridCell);

        if (left != null)
            adjacentLineBlocker.Add(left);

        var right = RightWall(gridCell);

        if (right != null)
            adjacentLineBlocker.Add(right);

        var up = UpWall(gridCell);

        if (up != null)
            adjacentLineBlocker.Add(up);

        var down = DownWall(gridCell);

        if (down != null)
            adjacentLineBlocker.Add(down);

        return adjacentLineBlocker;
    }

    /// <summary>
    /// An empty AvailableBlockTypes is logged as an error, but the spawn still goes ahead with
    /// whatever SpawnCalculator returns.
    /// </summary>
    public IBlock SpawnRandomBlock(Point2 gridCell, int health = 1, bool includeNonSpawnables = false, Point2? spawnPosition = null)
    {
        if (AvailableBlockTypes == null || AvailableBlockTypes.Count == 0)
        {
            Debug.LogError("Something awful happened. The AvailableBlockList is empty!");
        }

        return SpawnBlock(gridCell, GetNextSpawnType(), health, spawnPosition);
    }

    /// <summary>
    /// Spawn odds scale with progress. For normal levels this is the fraction of moves used, Moves
    /// / (MaxMoves − 1), so 5 moves with MaxMoves 21 gives 0.25; comet levels compare the
    /// asteroid's score against the level score instead.
    /// </summary>
    public EBlockType GetNextSpawnType()
    {
        var dropRateMultiplier = 0f;

        if (CurrentLevel.AsteroidType != EAsteroidType.Comet)
            dropRateMultiplier = (float)Moves / (MaxMoves - 1);
        else
            dropRateMultiplier = Asteroid.Score / CurrentLevel.Score;

        return SpawnCalculator.CalculateNextSpawnType(AvailableBlockTypes, dropRateMultiplier);
    } 

    /// <summary>
    /// Creates a block by reflection from the class named after blockType plus "Block" (Gold
    /// becomes GoldBlock), using its (grid, cell, health, skipFallingAnimation) constructor. It
    /// registers the block by type and places it in Data, replacing any block already there. Random
    /// is handed to SpawnRandomBlock. With no matching class the cell is set to null; a class that
    /// is not an IBlock falls back to a Default BaseBlock.
    /// </summary>
    public IBlock SpawnBlock(Point2 gridCell, EBlockType blockType = EBlockType.Default, int health = 1, Point2? spawnPosition = null, bool skipFallingAnimation = false)
    {
        if (blockType == EBlockType.Random)
            return SpawnRandomBlock(gridCell, health);

        IBlock spawnBlock = null;

        var type = Assembly.GetExecutingAssembly().GetType(blockType + "Block");
        if (type != null)
        {
            // Activator throws if the class has no public constructor that accepts these four
            // arguments.
            var createdBlock = Activator.CreateInstance(type, this, gridCell, health, skipFallingAnimation) as IBlock;
            if (createdBlock != null)
                spawnBlock = createdBlock;
            else
                spawnBlock = new BaseBlock(this, gridCell, EBlockType.Default, EIcon.Default, skipFallingAnimation);
        }

        if (spawnBlock != null)
        {
            if (!BlockTypesOnBoard.ContainsKey(spawnBlock.BlockType))
                BlockTypesOnBoard.Add(spawnBlock.BlockType, new List<IBlock> { spawnBlock });
            else
                BlockTypesOnBoard[spawnBlock.BlockType].Add(spawnBlock);

            if (spawnPosition != null)
            {
                spawnBlock.SetOffset((Vector2)spawnPosition.Value);
            }

			//Need to set this in order to prevent the dumb uber block from leveling up
			//after DetectDeadEand, - which causes the block to be destroyed after reaching level 3.
			spawnBlock.IsInvincibleForThisRound = true;
        }

        var oldBlock = Data.At(gridCell);

        // If the replaced block was in the chain, the chain and the item list are pointed at the
        // new block, so an active chain keeps working when a block is replaced under it.
        if (oldBlock != null && DamageChain.ContainsInput(oldBlock))
        {
            DamageChain.ChangeInput(oldBlock, spawnBlock);
            
            if (oldBlock.IsItem && spawnBlock.IsItem)
                BaseItemBlock.LastConnectedItems[BaseItemBlock.LastConnectedItems.IndexOf((BaseItemBlock)oldBlock)] = (BaseItemBlock)spawnBlock;
        }

        // The replaced block only leaves the type index here; unlike DestroyBlock, no OnDestroy
        // call or effect is made for it.
        var lastBlock = Data[gridCell.X, gridCell.Y];

        if (lastBlock != null && BlockTypesOnBoard.ContainsKey(lastBlock.BlockType))
        {
            BlockTypesOnBoard[lastBlock.BlockType].Remove(lastBlock);
        }

        Data[gridCell.X, gridCell.Y] = spawnBlock;

        return spawnBlock;
    }

    /// <summary>
    /// Creates a wall by reflection from the class named after lineBlockerType plus "LineBlocker"
    /// and stores it in the slot for its orientation. When no such class exists it returns null and
    /// leaves the slot unchanged.
    /// </summary>
    public ILineBlocker SpawnLineBlocker(ELineBlockerOrientation lineBlockerOrientation, int index, ELineBlockerType lineBlockerType, int health = 3)
    {
        var type = Assembly.GetExecutingAssembly().GetType(lineBlockerType + "LineBlocker");
        ILineBlocker lineBlocker = null;

        if (type == null)
            return null;

        var createdLineBlocker = Activator.CreateInstance(type, this, lineBlockerOrientation, index, health) as ILineBlocker;
        if (createdLineBlocker != null)
            lineBlocker = createdLineBlocker;
        else
            lineBlocker = new BaseLineBlocker(this, ELineBlockerType.Default, lineBlockerOrientation, index);

        switch (lineBlockerOrientation)
        {
            case ELineBlockerOrientation.Vertical:
                VerticalLineBlockerData[index] = lineBlocker;
                return VerticalLineBlockerData[index];
            case ELineBlockerOrientation.Horizontal:
                HorizontalLineBlockerData[index] = lineBlocker;
                return HorizontalLineBlockerData[index];
        }

        return null;
    }
    
    /// <summary>
    /// Adds block to the chain only once, then lets the last connected item react. When the chain
    /// has more than one entry and the swap rule allows it, the item and the new block trade places
    /// on the board, and LastConnectedItems and the chain's last two inputs are swapped to match.
    /// Highlight and indicators are refreshed even when the block was already in the chain.
    /// </summary>
    public void AddToCombo(IBlock block, float deltaTime = 0)
    {
        if (!DamageChain.ContainsInput(block))
        {
            // oldItem is the last connected item from before this block was added, and it is the
            // one that switches places.
            var oldItem = BaseItemBlock.LastConnectedItem;
            DamageChain.AddInput(block);

            block.AddToCombo();

            if (BaseItemBlock.LastConnectedItem != null)
            {
                // For a plain block the current last item decides; for an item, the previous item
                // (second to last in LastConnectedItems) decides, because the new item is already
                // the last one.
                bool swap =
                    DamageChain.InputLength() > 1 &&
                    (
                        (!block.IsItem && BaseItemBlock.LastConnectedItem.AllowSwap(block)) ||
                        (block.IsItem && BaseItemBlock.LastConnectedItems.Count >= 2 && BaseItemBlock.LastConnectedItems[BaseItemBlock.LastConnectedItems.Count - 2].AllowSwap(block))
                    );
                
                if (swap)
                {
                    oldItem.Switch(block);

                    if(block.IsItem && BaseItemBlock.LastConnectedItems.Count > 1)
                        BaseItemBlock.LastConnectedItems.Swap(BaseItemBlock.LastConnectedItems.Count - 1, BaseItemBlock.LastConnectedItems.Count - 2);

                    DamageChain.SwapLastInput();
                }

                // The item is told about each block added after it, except itself.
                if (block != BaseItemBlock.LastConnectedItem)
                    BaseItemBlock.LastConnectedItem.AddedBlock(block);
            }

            // Get new block (which was stored in the damage chain if it was an item (notice the last input changes above))
            block = Data.At(block.GridCell);

            // Update the combo type
            if (!block.IsItem)
                AddComboType(block.BlockType);
            else
                AddComboType(((BaseItemBlock)block).ActivationBlockType);

            DamageChain.Refresh();
        }

        RefreshHighlight();
        RefreshItemIndicators();
    }
    
    /// <summary>
    /// Undoes AddToCombo for the chain's last entry. If block is the last connected item in a chain
    /// of more than two, it first trades places back with the previous input when the item allows
    /// it. The steps after that act on DamageChain.LastInput() rather than on block, so callers
    /// pass the last input, as UpdateDrag does.
    /// </summary>
    public void RemoveFromCombo(IBlock block)
    {
        if (DamageChain.ContainsInput(block))
        {
            if (BaseItemBlock.LastConnectedItem != null)
            {
                if (DamageChain.InputLength() > 2 && block == BaseItemBlock.LastConnectedItem)
                {
                    var item = DamageChain.LastInput(1);
                    
                    if (BaseItemBlock.LastConnectedItem.AllowSwap(item))
                    {
                        BaseItemBlock.LastConnectedItem.Switch(item);

                        if(item.IsItem && BaseItemBlock.LastConnectedItems.Count > 0)
                            BaseItemBlock.LastConnectedItems.Swap(BaseItemBlock.LastConnectedItems.Count - 1, BaseItemBlock.LastConnectedItems.Count - 2);

                        DamageChain.SwapLastInput();
                    }
                }

                if (BaseItemBlock.LastConnectedItems.Count > 0)
                    BaseItemBlock.LastConnectedItem.RemovedBlock(DamageChain.LastInput());
            }

            // Update the combo type
            RemoveComboType();
            //clear the indicator for the item, because it is no longer selected.
            ClearItemIndicator(DamageChain.LastInput().GridCell);
            DamageChain.LastInput().RemoveFromCombo(false);

            DamageChain.RemoveLastInput();
        }
        RefreshHighlight();
    }

    /// <summary>
    /// With clear, it destroys every selection effect and empties ItemEffects. Without it, it keeps
    /// the effects on cells that a current damage element still targets and destroys the rest. Each
    /// kept key is removed from ItemEffects at once, so a cell targeted twice is carried over only
    /// once.
    /// </summary>
    private void UpdateItemDamagePreview(bool clear)
    {
        if (ItemEffects == null)
        {
            ItemEffects = new Dictionary<Point2, GameObject>();
        }
        else
        {
            Dictionary<Point2, GameObject> resetTargets = null;
            //If we only want to clear the active items, we check which damage we have,
            //Since all items which are not active have -1 Damage, we can only
            //clear what is not -1
            if (!clear)
            {
                resetTargets = new Dictionary<Point2, GameObject>();
                foreach (var element in DamageChain.damageChain)
                {
                    if (element.BlockToDestroy != null)
                    {
                        if (ItemEffects.ContainsKey(element.BlockToDestroy.GridCell))
                        {
                            resetTargets.Add(element.BlockToDestroy.GridCell, ItemEffects[element.BlockToDestroy.GridCell]);
                            ItemEffects.Remove(element.BlockToDestroy.GridCell);
                        }
                    }
                }
            }
            //clear all
            foreach (GameObject value in ItemEffects.Values)
            {
                Destroy(value);
            }

            if (clear)
            {
                //also clear the effect list 
                ItemEffects.Clear();
            }
            else
            {
                //and delete the old ones
                ItemEffects = resetTargets;
            }
        }
    }

    /// <summary>
    /// Recolours the glow overlay of every occupied cell: resource types get their own glow sprite,
    /// items get the item glow, and other blocks keep their last sprite. It then adds a selection
    /// effect on each block that an item in the chain would destroy, unless one is already there.
    /// </summary>
    public void RefreshHighlight()
    {
        UpdateItemDamagePreview(false);

        List<IBlock> inputChain = DamageChain.inputChain;
        {
            IBlock[,] data = Data;
            int length0 = data.GetLength(0);
            int length1 = data.GetLength(1);
            for (int x = 0; x < length0; x += 1)
            {
                for (int y = 0; y < length1; y += 1)
                {
                    IBlock block = data[x, y];
                    if (block != null)
                    {
                        Color highlightColor = Color.white;

                        switch (block.BlockType)
                        {
                            case EBlockType.Water:
                                highlightColor = new Color(0f, 191f, 255f);
                                AffectedCells.At(block.GridCell).GetComponent<Image>().sprite = AssetHandler.Instance.WaterGlow;
                                break;
                            case EBlockType.Gold:
                                highlightColor = new Color(255, 217f, 0f);
                                AffectedCells.At(block.GridCell).GetComponent<Image>().sprite = AssetHandler.Instance.GoldGlow;
                                break;
                            case EBlockType.Crystal:
                                highlightColor = new Color(255, 0f, 55f);
                                AffectedCells.At(block.GridCell).GetComponent<Image>().sprite = AssetHandler.Instance.CrystalGlow;
                                break;
                            case EBlockType.Minerals:
                                highlightColor = new Color(0f, 214f, 0f);
                                AffectedCells.At(block.GridCell).GetComponent<Image>().sprite = AssetHandler.Instance.MineralsGlow;
                                break;
                            case EBlockType.Deuterium:
                                highlightColor = new Color(136f, 0f, 214f);
                                AffectedCells.At(block.GridCell).GetComponent<Image>().sprite = AssetHandler.Instance.DeuteriumGlow;
                                break;
                            default:
                                if (block.IsItem)
                                {
                                    AffectedCells.At(block.GridCell).GetComponent<Image>().sprite = AssetHandler.Instance.ItemGlow;
                                }
                                break;
                        }
                        
                        // Only chain members get alpha, and it grows with chain length: 9 blocks
                        // give 0.5, and 18 or more give 1.
                        var alpha = Mathf.Clamp01(DamageChain.InputLength() / 18f);

                        // Set glow effect
                        AffectedCells.At(block.GridCell).GetComponent<Image>().color =
                            new Color(highlightColor.r, highlightColor.g, highlightColor.b, inputChain.Contains(block) ? alpha : 0);
                    }
                }
            }
        }

        //after selecting the path, add some visuals.
        var chain = DamageChain.damageChain;
        foreach (var element in chain)
        {
            if (element.DestroyedBy != null && element.DestroyedBy.IsItem)
            {
                var block = element.BlockToDestroy;
                if (element.BlockToDestroy != null)
                {
                    if (!ItemEffects.ContainsKey(element.BlockToDestroy.GridCell))
                    {
                        
                        GameObject effect = EffectManager.AddEffect(EffectManager.ItemSelection, false, Cells[block.GridCell.X, block.GridCell.Y].position);
                        ItemEffects.Add(element.BlockToDestroy.GridCell, effect);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies a count like UpdateDestroy's item-spawn count to the chain's inputs in order, so an
    /// indicator appears on each cell where an item would be earned. Items in the chain are skipped
    /// without breaking a run. With MinChainLength 4, an eight-block water chain lights cells 4 and
    /// 8. Indicators are only switched on here; ClearItemIndicator and ClearAllItemIndicators hide
    /// them.
    /// </summary>
    private void RefreshItemIndicators()
    {
        // These locals shadow the fields with the same names and leave UpdateDestroy's state
        // untouched.
        var counter = 0;
        EBlockType curComboType = EBlockType.Unknown;
        for (int i = 0, length = DamageChain.InputLength(); i < length; i++)
        {
            IBlock block = DamageChain.InputAt(i);
            if (!block.IsItem)
            {
                #region overhere it seems that we reset the counter used to float BlockSpawnedOnDestroy
                if (curComboType != block.BlockType)
                {
                    curComboType = block.BlockType;
                    counter = 0;
                }
                EBlockType spawnBlockTypeOnDestroy = block.BlockSpawnedOnDestroy;
                if (UnlockManager.Instance.IsItemUnlocked(spawnBlockTypeOnDestroy))
                {
                    counter++;
                }
                
                var itemConfig = ItemConfigManager.Instance.GetActiveConfig(spawnBlockTypeOnDestroy);
                if (counter > 0 && itemConfig.MinChainLength > 0 &&
                    counter % itemConfig.MinChainLength == 0)
                {
                    if (block.BlockSpawnedOnDestroy != EBlockType.Unknown)
                    {
                        Image indicator = ItemIndicators.At(block.GridCell);

                        //always make it visible and update the sprite
                        indicator.color = new Color(1, 1, 1, 1);
                        //4 on 1 workaround
                        if (spawnBlockTypeOnDestroy == EBlockType.AllOfAKindItem)
                        {
                            indicator.sprite = BaseBlock.Icons[EIcon.AllOfAKindItem_5];
                        }
                        //workaround for dIcons dictionary, which overwrites with last added index value....i.e: get 5 on one == only get 2 on 1
                        else if (spawnBlockTypeOnDestroy == EBlockType.ConnectorItem)
                        {
                            indicator.sprite = BaseBlock.Icons[EIcon.ConnectorItem_2_1];
                        }
                        else
                        {
                            indicator.sprite = BaseBlock.Icons[spawnBlockTypeOnDestroy];
                        }
                    }
                }
                #endregion
            }
        }
    }

    private void ClearItemIndicator(Point2 gridCell)
    {
        Image indicator = ItemIndicators.At(gridCell);
        indicator.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Hides every indicator; called when a destroy phase ends.
    /// </summary>
    private void ClearAllItemIndicators()
    {
        foreach(var indicator in ItemIndicators)
        {
            indicator.color = new Color(1, 1, 1, 0);
        }
    }

    public bool IsPartOfCombo(IBlock block)
    {
        return DamageChain.ContainsInput(block);
    }

    /// <summary>
    /// Without forceExchange, only unblocked neighbours swap. The block in right's cell is read
    /// first, because left's move takes over that cell. That block then moves to left's old cell
    /// with clearOldCell false, so it does not empty the cell that left now occupies.
    /// </summary>
    public void ExchangeBlocks(IBlock left, IBlock right, bool forceExchange = false)
    {
        // do we want to be able to exchange blocks if one or both are blocked?
        if (!forceExchange)
        {
            if (left.IsBlocked || right.IsBlocked)
                return;

            // or should we exchange only neighbors?
            if (!left.IsNeighbor(right))
                return;
        }
        
        var lastRight = Data[right.GridCell.X, right.GridCell.Y];
        var oldLeft = left.GridCell;

        left.Move(right.GridCell, clearOldCell: true, forceMove: false, clearSprite: true);

        lastRight.Move(oldLeft, clearOldCell: false, forceMove: false, clearSprite: true);
    }
    
    /// <summary>
    /// Settles one column around gridCell by recursing toward the top (lower y). An empty cell
    /// passes the call upward and adds to spawnCount, unless a movement-blocking wall sits above
    /// it. A physics-affected block with space below moves down as far as the empty, unwalled run
    /// allows, and the cell it left is then dropped again. Once the walk passes the top (y &lt; 0),
    /// the empty top cells are refilled, except on comet levels.
    /// </summary>
    public void Drop(Point2 gridCell, int spawnCount = 0)
    {
        if (GridInteractionState == EGridInteractionState.Destroy)
        {
            return;
        }

        
        if(gridCell.Y >= 0)
        {
            // Static blocks, and blocks still sliding (non-zero Offset), stop the walk for this
            // frame.
            if (Data[gridCell.X, gridCell.Y] != null && !Data[gridCell.X, gridCell.Y].IsPhysicsAffected)
                return;

            if (Data[gridCell.X, gridCell.Y] != null)
            {
                if (Data[gridCell.X, gridCell.Y].Offset.magnitude > 0)
                    return;
            }

            if (Data[gridCell.X, gridCell.Y] == null)
            {
                ChangeSprite(Data[gridCell.X, gridCell.Y], null);

                if (!HasUpWall(gridCell) || !UpWall(gridCell).IsMovementBlocker)
                    Drop(new Point2(gridCell.X, gridCell.Y - 1), spawnCount + 1);
            }
            else if (Data[gridCell.X, gridCell.Y].IsItem && ((BaseItemBlock)Data[gridCell.X, gridCell.Y]).FreezeInPlace)
            {
                // A frozen item does not fall but lets the walk continue above it, restarting the
                // count at 0. In row 0 the walk carries on past the top only when the cell under
                // the item is empty.
                if (gridCell.Y > 0)
                    Drop(new Point2(gridCell.X, gridCell.Y - 1));
                else //fall through the top, so that those frozen in places
                {   //don't stop the block when resolving.
                    if (Data[gridCell.X, gridCell.Y + 1] == null)
                        Drop(new Point2(gridCell.X, gridCell.Y - 1), spawnCount + 1);
                    return;
                }
            }
            else
            {
                if (gridCell.Y == Height - 1)
                    return;
                // Example: a block in row 2 above empty rows 3 and 4, with a block in row 5, gives
                // length 3, so it moves to row 2 + 3 − 1 = 4.
                var length = 1;
                if (Data[gridCell.X, gridCell.Y + 1] == null)
                {
                    while (gridCell.Y + length < Height &&
                        (Data[gridCell.X, gridCell.Y + length] == null &&
                        (!HasUpWall(new Point2(gridCell.X, gridCell.Y + length)) ||
                        !UpWall(new Point2(gridCell.X, gridCell.Y + length)).IsMovementBlocker)))
                        length++;

                    if (gridCell.Y + length - 1 < Height)
                    {
                        Data[gridCell.X, gridCell.Y].Move(new Point2(gridCell.X, gridCell.Y + length - 1), clearOldCell: true, forceMove: false, clearSprite: true);
                        Drop(gridCell);
                    }
                }
                else if (Data[gridCell.X, gridCell.Y + 1].IsItem)
                {
                    // When the cell below holds an item, the item's CheckFallThrough may give a
                    // cell beyond it for the block to move to.
                    var item = (BaseItemBlock)(Data[gridCell.X, gridCell.Y + 1]);
                    Point2 item_spawn;
                    if (item.CheckFallThrough(out item_spawn))
                    {
                        Data[gridCell.X, gridCell.Y].Move(item_spawn, clearOldCell: true, forceMove: false, clearSprite: true);
                        Drop(gridCell);
                    }
                }
            }
        }else
        {
            // spawnCount is the number of empty cells passed on the way up. Rows spawnCount down
            // to 0 are checked, and each empty one is filled, from BlockQueue first and otherwise
            // with a random type. Example: a call from an empty row 1 with row 0 also empty
            // arrives here with spawnCount 2 and checks rows 2, 1 and 0.
            if (spawnCount > 0 && CurrentLevel.AsteroidType != EAsteroidType.Comet)
                BlocksAreDropping = true;

            if (CurrentLevel.AsteroidType != EAsteroidType.Comet)
            {
                for (var i = spawnCount + 1; i > 0; i--)
                {
                    if (Data[gridCell.X, gridCell.Y + i] == null)
                    {
                        int j = 0;
                        while (Data[gridCell.X, gridCell.Y + i + j] != null)
                            j++;
                        if (BlockQueue.Count > 0)
                        {
                            var info = BlockQueue.Dequeue();
                            SpawnBlock(new Point2(gridCell.X, gridCell.Y + i + j), info.Type, info.Health);
                        }
                        else
                            SpawnRandomBlock(new Point2(gridCell.X, gridCell.Y + i));
                        
                    }
                }
            }
        }
    }
	
	// Receive long press event (currently unused)
    private void ReceiveHold(Vector2 position)
    {
        Data[(int)(position.x / (Screen.width / Width)), (int)(position.y / (Screen.width / Height))].ReceiveHold();
    }

    #region Neighbor associated utilities

    /// <summary>
    /// HasLeft and the other Has methods test the board bounds and, unless checkForInstance is
    /// false, that the neighbouring cell holds a block; the matching Left, Right and so on return
    /// that block or null.
    /// </summary>
    public bool HasLeft(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.X > 0 && (!checkForInstance || Data[gridCell.X - 1, gridCell.Y] != null);
    }
    
    public bool HasRight(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.X < Width - 1 && (!checkForInstance || Data[gridCell.X + 1, gridCell.Y] != null);
    }
    
    public bool HasUp(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.Y > 0 && (!checkForInstance || Data[gridCell.X, gridCell.Y - 1] != null);
    }
    
    public bool HasDown(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.Y < Height - 1 && (!checkForInstance || Data[gridCell.X, gridCell.Y + 1] != null);
    }

    public bool HasUpLeft(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.X > 0 && gridCell.Y > 0 && (!checkForInstance || Data[gridCell.X - 1, gridCell.Y - 1] != null);
    }

    public bool HasUpRight(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.X < Width - 1 && gridCell.Y > 0 && (!checkForInstance || Data[gridCell.X + 1, gridCell.Y - 1] != null);
    }

    public bool HasDownLeft(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.X > 0 && gridCell.Y < Height - 1 && (!checkForInstance || Data[gridCell.X - 1, gridCell.Y + 1] != null);
    }

    public bool HasDownRight(Point2 gridCell, bool checkForInstance = true)
    {
        return gridCell.X < Width - 1 && gridCell.Y < Height - 1 && (!checkForInstance || Data[gridCell.X + 1, gridCell.Y + 1] != null);
    }

    public IBlock Left(Point2 gridCell, bool checkForInstance = true)
    {
        return HasLeft(gridCell, checkForInstance) ? Data[gridCell.X - 1, gridCell.Y] : null;
    }

    public IBlock Right(Point2 gridCell, bool checkForInstance = true)
    {
        return HasRight(gridCell, checkForInstance) ? Data[gridCell.X + 1, gridCell.Y] : null;
    }

    public IBlock Up(Point2 gridCell, bool checkForInstance = true)
    {
        return HasUp(gridCell, checkForInstance) ? Data[gridCell.X, gridCell.Y - 1] : null;
    }
    
    public IBlock Down(Point2 gridCell, bool checkForInstance = true)
    {
        return HasDown(gridCell, checkForInstance) ? Data[gridCell.X, gridCell.Y + 1] : null;
    }

    public IBlock UpLeft(Point2 gridCell, bool checkForInstance = true)
    {
        return HasUpLeft(gridCell, checkForInstance) ? Data[gridCell.X - 1, gridCell.Y - 1] : null;
    }

    public IBlock UpRight(Point2 gridCell, bool checkForInstance = true)
    {
        return HasUpRight(gridCell, checkForInstance) ? Data[gridCell.X + 1, gridCell.Y - 1] : null;
    }

    public IBlock DownLeft(Point2 gridCell, bool checkForInstance = true)
    {
        return HasDownLeft(gridCell, checkForInstance) ? Data[gridCell.X - 1, gridCell.Y + 1] : null;
    }

    public IBlock DownRight(Point2 gridCell, bool checkForInstance = true)
    {
        return HasDownRight(gridCell, checkForInstance) ? Data[gridCell.X + 1, gridCell.Y + 1] : null;
    }

    /// <summary>
    /// The wall lookups use the slot formulas given on VerticalLineBlockerData and
    /// HorizontalLineBlockerData: the left wall of (x, y) is the right wall of (x − 1, y), and the
    /// up wall of (x, y) is the down wall of (x, y − 1). Only walls that block movement count.
    /// </summary>
    public bool HasLeftWall(Point2 gridCell)
    {
        var index = (gridCell.X - 1) + gridCell.Y * (Width - 1);
        return gridCell.X > 0 && VerticalLineBlockerData[index] != null && VerticalLineBlockerData[index].IsMovementBlocker;
    }

    public bool HasRightWall(Point2 gridCell)
    {
        var index = (gridCell.X) + gridCell.Y * (Width - 1);
        return gridCell.X < Width - 1 && VerticalLineBlockerData[index] != null && VerticalLineBlockerData[index].IsMovementBlocker;
    }

    public bool HasUpWall(Point2 gridCell)
    {
        var index = (gridCell.X) + (gridCell.Y - 1) * Width;
        return gridCell.Y > 0 && HorizontalLineBlockerData[index] != null && HorizontalLineBlockerData[index].IsMovementBlocker;
    }

    public bool HasDownWall(Point2 gridCell)
    {
        var index = (gridCell.X) + gridCell.Y * Width;
        return gridCell.Y < Height - 1 && HorizontalLineBlockerData[index] != null && HorizontalLineBlockerData[index].IsMovementBlocker;
    }

    /// <summary>
    /// A diagonal step is blocked only when both L-shaped routes are blocked: left then up, and up
    /// then left. A wall on the left alone leaves the route through the cell above open.
    /// </summary>
    public bool IsUpLeftBlocked(Point2 gridCell)
    {
        return (IsLeftBlocked(gridCell) || IsUpBlocked(new Point2(gridCell.X - 1, gridCell.Y))) &&
               (IsUpBlocked(gridCell) || IsLeftBlocked(new Point2(gridCell.X, gridCell.Y - 1)));
    }

    public bool IsUpRightBlocked(Point2 gridCell)
    {
        return (IsRightBlocked(gridCell) || IsUpBlocked(new Point2(gridCell.X + 1, gridCell.Y))) &&
               (IsUpBlocked(gridCell) || IsRightBlocked(new Point2(gridCell.X, gridCell.Y - 1)));
    }

    public bool IsDownLeftBlocked(Point2 gridCell)
    {
        return (IsLeftBlocked(gridCell) || IsDownBlocked(new Point2(gridCell.X - 1, gridCell.Y))) &&
               (IsDownBlocked(gridCell) || IsLeftBlocked(new Point2(gridCell.X, gridCell.Y + 1)));
    }

    public bool IsDownRightBlocked(Point2 gridCell)
    {
        return (IsRightBlocked(gridCell) || IsDownBlocked(new Point2(gridCell.X + 1, gridCell.Y))) &&
               (IsDownBlocked(gridCell) || IsRightBlocked(new Point2(gridCell.X, gridCell.Y + 1)));
    }

    public ILineBlocker LeftWall(Point2 gridCell)
    {
        return HasLeftWall(gridCell) ? VerticalLineBlockerData[(gridCell.X - 1) + gridCell.Y * (Width - 1)] : null;
    }

    public ILineBlocker RightWall(Point2 gridCell)
    {
        return HasRightWall(gridCell) ? VerticalLineBlockerData[(gridCell.X) + gridCell.Y * (Width - 1)] : null;
    }

    public ILineBlocker UpWall(Point2 gridCell)
    {
        return HasUpWall(gridCell) ? HorizontalLineBlockerData[gridCell.X + (gridCell.Y - 1) * Width] : null;
    }

    public ILineBlocker DownWall(Point2 gridCell)
    {
        return HasDownWall(gridCell) ? HorizontalLineBlockerData[gridCell.X + (gridCell.Y) * Width] : null;
    }

    /// <summary>
    /// A side counts as blocked at the board edge, by a neighbour that blocks diagonals, or by a
    /// movement-blocking wall; the diagonal checks combine these four tests.
    /// </summary>
    public bool IsLeftBlocked(Point2 gridCell)
    {
        if (gridCell.X == 0)
            return true;

        var left = Left(gridCell);

        if (left != null && left.IsBlockingDiagonal)
            return true;

        if (HasLeftWall(gridCell))
            return true;

        return false;
    }

    public bool IsRightBlocked(Point2 gridCell)
    {
        if (gridCell.X == Width - 1)
            return true;

        var right = Right(gridCell);

        if (right != null && right.IsBlockingDiagonal)
            return true;

        if (HasRightWall(gridCell))
            return true;

        return false;
    }

    public bool IsUpBlocked(Point2 gridCell)
    {
        if (gridCell.Y == 0)
            return true;

        var up = Up(gridCell);

        if (up != null && up.IsBlockingDiagonal)
            return true;

        if (HasUpWall(gridCell))
            return true;

        return false;
    }

    public bool IsDownBlocked(Point2 gridCell)
    {
        if (gridCell.Y == Height - 1)
            return true;

        var down = Down(gridCell);

        if (down != null && down.IsBlockingDiagonal)
            return true;

        if (HasDownWall(gridCell))
            return true;

        return false;
    }

    #endregion
    #endregion 
    
    #region Drop

    /// <summary>
    /// Returns the nearest block at or above gridCell in its column, or null when nothing is there.
    /// </summary>
    public IBlock FindUpperBlock(Point2 gridCell)
    {
        while (gridCell.Y >= 0)
        {
            if (Data[gridCell.X, gridCell.Y] != null)
            {
                return Data[gridCell.X, gridCell.Y];
            }

            gridCell.Y -= 1;
        }

        return null;
    }

    /// <summary>
    /// Scans downward from gridCell: true at the first empty cell; false at a static block, a
    /// movement-blocking wall below, a frozen item, or the bottom of the board.
    /// </summary>
    public bool CanDropVertically(Point2 gridCell)
    {
        while (gridCell.Y <= Height - 1)
        {
            if (Data[gridCell.X, gridCell.Y] == null)
            {
                return true;
            }

            if (!Data[gridCell.X, gridCell.Y].IsPhysicsAffected)
            {
                return false;
            }

            if (HasDownWall(gridCell) && DownWall(gridCell).IsMovementBlocker)
            {
                return false;
            }

            if(Data[gridCell.X, gridCell.Y].IsItem && ((BaseItemBlock)(Data[gridCell.X, gridCell.Y])).FreezeInPlace)
            {
                return false;
            }
            gridCell.Y += 1;
        }

        return false;
    }

    #endregion

    #region Dead end and shuffle

    /// <summary>
    /// The board is a dead end unless some mineable block has at least two same-type neighbours,
    /// with diagonals and walls taken into account; the scan stops at the first such block.
    /// </summary>
    public bool DetectDeadEnd()
    {
        {
            IBlock[,] data = Data;
            int length0 = data.GetLength(0);
            int length1 = data.GetLength(1);
            for (int x = 0; x < length0; x += 1)
            {
                for (int y = 0; y < length1; y += 1)
                {
                    IBlock block = data[x, y];
                    if (block == null || !block.IsMineable)
                        continue;

                    var foundNeighbours = FindAdjacentCells(block, includeOtherBlockTypes: false, includeDiagonalBlocks: true);

                    if (foundNeighbours.Count >= 2)
                        return false;
                }
            }
        }

        return true;
    }

    public void BlockIsMoving(IBlock block)
    {
        if (!MovingBlocks.Contains(block))
            MovingBlocks.Add(block);
    }

    /// <summary>
    /// The dead-end check waits until the last moving block stops, and runs only while input is
    /// enabled.
    /// </summary>
    public void BlockStoppedMoving(IBlock block)
    {
        var wasRemoved = MovingBlocks.Remove(block);

        if (wasRemoved && IsEnabled && MovingBlocks.Count == 0 && DetectDeadEnd())
            Shuffle();
    }

    /// <summary>
    /// Re-rolls every occupied cell except hazards and blocks unaffected by shuffling, repeating
    /// until the board is not a dead end or 20 passes have run. Empty cells stay empty.
    /// </summary>
    public void Shuffle(bool includeNonSpawnables = false)
    {
        ShuffleInProgress = true;
        var i = 0;

        do
        {
            for (var y = 0; y < Data.GetLength(1); y += 1)
            {
                for (var x = 0; x < Data.GetLength(0); x += 1)
                {
                    if (Data[x, y] != null && !Data[x, y].IsShuffleUneffected && !Data[x, y].IsHazard)
                        SpawnRandomBlock(new Point2(x, y), includeNonSpawnables: includeNonSpawnables);
                }
            }

            i += 1;
        } while (DetectDeadEnd() && i < 20);

        
        if (i == 20)
        {
            Debug.LogWarning("Sorry! I was not able to shuffle the board without producing a dead end!");
        }
    }

    /// <summary>
    /// Builds the level's walls, giving visuals only to those that block movement or combos, then
    /// places the level's blocks from BlockData[x + y × Width]. The block pass is repeated up to 20
    /// times while the board is a dead end; only Random entries change between passes.
    /// </summary>
    public void Shuffle(Level level)
    {
        ShuffleInProgress = true;

        // Build line blockers
        for (var i = 0; i < VerticalLineBlockerData.Length; i += 1)
        {
            var lineBlocker = SpawnLineBlocker(ELineBlockerOrientation.Vertical, i, level.VerticalLineBlockerData[i].LineBlockerType, level.VerticalLineBlockerData[i].HP);

            if (lineBlocker == null)
                continue;

            if (lineBlocker.IsMovementBlocker || lineBlocker.IsComboBlocker)
            {
                var cell = new GameObject("Line", new [] { typeof(RectTransform) });
                cell.AddComponent<CanvasRenderer>();

                var image = cell.AddComponent<Image>();
                image.sprite = lineBlocker.Icon;

                cell.transform.SetParent(LineBlockersParent, true);

                var rectTransform = cell.GetComponent<RectTransform>();
                // Vertical walls pivot at their bottom centre, at x = (i % (Width − 1) + 1 − Width
                // / 2) cells and y = −(i / (Width − 1) + 1 − Height / 2) cells. On a 7×7 board,
                // slot 0 sits at x −2.5 (between columns 0 and 1) and y +2.5 (the bottom of row
                // 0), so the sprite spans row 0.
                rectTransform.pivot = new Vector2(0.5f, 0);
                rectTransform.localScale = Vector3.one;

                // The sprite's long side becomes one cell, and its short side is scaled to keep
                // the aspect ratio.
                var spriteWidth = Mathf.Max(lineBlocker.Icon.rect.width, lineBlocker.Icon.rect.height);
                var spriteHeight = Mathf.Min(lineBlocker.Icon.rect.width, lineBlocker.Icon.rect.height);

                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, PanelHeight / Height);
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PanelWidth / Width * (spriteHeight / spriteWidth));
                rectTransform.anchoredPosition = new Vector3((i % (Width - 1) + 1 - Width / 2f) * CellWidth,
                                                            -(i/ (Width - 1) + 1 - Height / 2f) * CellHeight, 0);

                VerticalLineBlockerTransform[i] = cell.transform;

                // SetParent kept the world position, so z is reset to lie in the panel's plane.
                var pos = cell.transform.localPosition;
                pos.z = 0f;
                cell.transform.localPosition = pos;
            }
        }

        for (var i = 0; i < HorizontalLineBlockerData.Length; i += 1)
        {
            var lineBlocker = SpawnLineBlocker(ELineBlockerOrientation.Horizontal, i, level.HorizontalLineBlockerData[i].LineBlockerType, level.HorizontalLineBlockerData[i].HP);

            if (lineBlocker == null)
                continue;

            if (lineBlocker.IsMovementBlocker || lineBlocker.IsComboBlocker)
            {
                var cell = new GameObject("Line", new [] { typeof(RectTransform) });
                cell.AddComponent<CanvasRenderer>();

                var image = cell.AddComponent<Image>();
                image.sprite = lineBlocker.Icon;

                cell.transform.SetParent(LineBlockersParent, true);

                var rectTransform = cell.GetComponent<RectTransform>();
                // Horizontal walls pivot at their left middle: x = (i % Width − Width / 2) cells,
                // the left edge of the column, and y is the boundary below row i / Width. On a 7×7
                // board, slot 0 sits at x −3.5 and y +2.5.
                rectTransform.pivot = new Vector2(0, 0.5f);
                rectTransform.localScale = Vector3.one;

                var spriteWidth = Mathf.Max(lineBlocker.Icon.rect.width, lineBlocker.Icon.rect.height);
                var spriteHeight = Mathf.Min(lineBlocker.Icon.rect.width, lineBlocker.Icon.rect.height);

                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, PanelHeight / Height * (spriteHeight / spriteWidth));
                rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, PanelWidth / Width);
                rectTransform.anchoredPosition = new Vector3((i % Width - Width / 2f) * CellWidth, 
                                                            -(i/ Width + 1 - Height / 2f) * CellHeight, 0);

                HorizontalLineBlockerTransform[i] = cell.transform;

                var pos = cell.transform.localPosition;
                pos.z = 0;
                cell.transform.localPosition = pos;
            }
        }

        // Build blocks
        var counter = 0;
        do
        {
            for (var y = 0; y < Data.GetLength(1); y += 1)
            {
                for (var x = 0; x < Data.GetLength(0); x += 1)
                {
                    // Random entries go through SpawnRandomBlock, so they come out differently on
                    // each retry.
                    SpawnBlock(new Point2(x, y), level.BlockData[x + y * Width].BlockType, level.BlockData[x + y * Width].HP);
                }
            }

            counter += 1;
        } while (DetectDeadEnd() && counter < 20);

        if (counter == 20)
        {
            Debug.LogWarning("Sorry! I was not able to shuffle the board without producing a dead end!");
        }
    }

    #endregion
    public int MovesLeft
    {
        get {
            return MaxMoves - Moves;
        }
    }

    /// <summary>
    /// Counts down only in Timer mode and not while a chain is resolving, so the destroy phase
    /// costs no time. The timer stops at 0, and the screen flash runs while 10 seconds or less
    /// remain.
    /// </summary>
    private void UpdateTimer()
    {
        if (IsPaused || WinCondition != EWinCondition.Timer || GridInteractionState == EGridInteractionState.Destroy)
            return;

        Timer -= TimeSpan.FromSeconds(Time.deltaTime);

        if (Timer.TotalMilliseconds < 0)
            Timer = new TimeSpan(0);

        if (Timer.TotalSeconds <= 10)
        {
            if (!FlashPostEffect.Instance.IsFlashing)
                FlashPostEffect.Instance.FlashSin();
        }
        else
        {
            if (FlashPostEffect.Instance.IsFlashing)
                FlashPostEffect.Instance.StopFlashSin();
        }
    }
    
    /// <summary>
    /// Ignores gridCell.Y and recomputes the whole column from row 0: once a static block is found,
    /// that cell and every cell below it are marked true. A column with normal blocks in rows 0 and
    /// 1 and a static block in row 2 gives false, false, true, true, true, true, true.
    /// </summary>
    public void UpdateCellBlockState(Point2 gridCell)
    {
        gridCell = new Point2(gridCell.X, 0);
        int i = 0;
        bool state = Data[gridCell.X, gridCell.Y] != null && !Data[gridCell.X, gridCell.Y].IsPhysicsAffected;

        while (gridCell.Y + i < Height)
        {
            if (state)
            {
                CellBlockState[gridCell.X, gridCell.Y + i] = true;
            }
            else if (Data[gridCell.X, gridCell.Y + i] != null && !Data[gridCell.X, gridCell.Y + i].IsPhysicsAffected)
            {
                CellBlockState[gridCell.X, gridCell.Y + i] = true;
                state = true;
            }
            else
            {
                CellBlockState[gridCell.X, gridCell.Y + i] = false;
            }

            i++;
        }
    }

    /// <summary>
    /// A null sprite makes the cell transparent black; any other sprite is tinted white.
    /// </summary>
    public void ChangeSprite(Transform cell, Sprite sprite)
    {
        if (cell == null)
            return;
            
        var screenCell = cell.GetComponent<Image>();
        screenCell.sprite = sprite;

        if (sprite == null)
        {
            screenCell.color = new Color(0, 0, 0, 0);
            return;
        }

        screenCell.color = Color.white;
    }

    /// <summary>
    /// Draws into the block's own cell using the block's colour, or makes the cell transparent when
    /// the sprite is null or the block has no sprite.
    /// </summary>
    public void ChangeSprite(IBlock block, Sprite sprite)
    {
        if (block == null || Cells[block.GridCell.X, block.GridCell.Y] == null)
            return;

        var screenCell = Cells[block.GridCell.X, block.GridCell.Y].GetComponent<Image>();
        screenCell.sprite = sprite;

        if (sprite == null || (block != null && block.HasNoSprite))
        {
            screenCell.color = new Color(0, 0, 0, 0);
            return;
        }

        screenCell.color = block.Color;
    }

	/// <summary>
	/// Health bar fraction after the previewed chain damage: (Health − damagePreview) / MaxHealth ×
	/// Zoom, clamped to 0–1. With Health 80, preview 20, MaxHealth 100 and Zoom 1 this gives 0.6
	/// while DamagePreviewLength gives 0.8; the gap between them shows the preview. Both return 0
	/// while Asteroid converts to false.
	/// </summary>
	public float HealthBarLength
	{
		get
		{
            return Asteroid ? Mathf.Clamp01((Asteroid.Health - damagePreview) / Asteroid.MaxHealth * CameraHandler.Instance.Zoom)
                :  0;
		}
	}

    public float DamagePreviewLength
    {
        get
        {
            return Asteroid ? Mathf.Clamp01((Asteroid.Health) / Asteroid.MaxHealth * CameraHandler.Instance.Zoom) : 0;
        }
    }

    /// <summary>
    /// With type rules on, the last connected item decides whether right may join, if there is one;
    /// otherwise left decides. Right must then be one of left's eight neighbours, and the step must
    /// not be blocked; any other offset, including left itself, returns false. Example: left (2, 3)
    /// and right (3, 2) give offset (1, −1), which is checked with IsUpRightBlocked.
    /// </summary>
    public bool CanConnectBlocks(IBlock left, IBlock right, bool ignoreBlockTypes)
    {
        if (!ignoreBlockTypes)
        {
            if (BaseItemBlock.LastConnectedItem != null)
            {
                if (!BaseItemBlock.LastConnectedItem.AllowConnection(right))
                    return false;
            }
            else
            {
                if (!left.AllowConnection(right))
                    return false;
            }

            if (BaseItemBlock.LastConnectedItem != null && !BaseItemBlock.LastConnectedItem.AllowConnection(right))
                return false;
        }

        Point2 point2 = right.GridCell - left.GridCell;

        if (point2.X == -1 && point2.Y == -1)
            return !IsUpLeftBlocked(left.GridCell);

        if (point2.X == -1 && point2.Y == 0)
            return !IsLeftBlocked(left.GridCell);

        if (point2.X == -1 && point2.Y == 1)
            return !IsDownLeftBlocked(left.GridCell);

        if (point2.X == 0 && point2.Y == -1)
            return !IsUpBlocked(left.GridCell);

        if (point2.X == 0 && point2.Y == 1)
            return !IsDownBlocked(left.GridCell);

        if (point2.X == 1 && point2.Y == -1)
            return !IsUpRightBlocked(left.GridCell);

        if (point2.X == 1 && point2.Y == 0)
            return !IsRightBlocked(left.GridCell);

        if (point2.X == 1 && point2.Y == 1)
            return !IsDownRightBlocked(left.GridCell);

        return false;
    }

    /// <summary>
    /// Queues count blocks of blockType. In non-comet levels Drop places them as cells refill, one
    /// per empty cell, before any random spawns.
    /// </summary>
    public void SpawnBlockInNextRound(EBlockType blockType, int count = 1, int health = 1)
    {
        for (int i = 0; i < count; i++)
        {
            BlockQueue.Enqueue(new SpawnInfo()
            {
                Type = blockType,
                Health = health
            });
        }
    }
	#region ComboTypes
	
	/// <summary>
	/// Type of the most recent chain entry, or Unknown for an empty chain.
	/// </summary>
	public EBlockType LastComboType
	{
		get
		{
			return ComboTypes[ComboTypes.Count - 1];
		}
	}

	public void ResetComboTypes()
	{
		ComboTypes = new List<EBlockType> { EBlockType.Unknown };
	}

	/// <summary>
	/// The Unknown placeholder is replaced by the first type, and later types are appended:
	/// [Unknown] plus Gold gives [Gold], then plus Water gives [Gold, Water].
	/// </summary>
	public void AddComboType(EBlockType blockType)
	{
		if (ComboTypes.Count == 1 && ComboTypes[0] == EBlockType.Unknown)
		{
			ComboTypes[0] = blockType;
		}
		else
		{
			ComboTypes.Add(blockType);
		}
    }

	/// <summary>
	/// Never empties the list: removing the only entry puts Unknown back, so LastComboType always
	/// has an entry to read.
	/// </summary>
	public void RemoveComboType()
	{
		if (ComboTypes.Count > 1)
		{
			ComboTypes.RemoveAt(ComboTypes.Count - 1);
		}
		else
		{
			ComboTypes[0] = EBlockType.Unknown;
		}
    }

    #endregion

    #endregion

    #endregion
}
