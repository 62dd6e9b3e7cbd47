/*
 * Represents one occupant of a grid cell and drives its on-screen behaviour every frame. A block
 * stores its logical cell and a visual Offset in cell units. Update shrinks that Offset to zero so
 * the block slides into place, lets physics-affected blocks slip diagonally when they cannot fall
 * straight down, and tints the cell's Image by highlight state. Move and Switch change the cell in
 * Parent.Data and carry the cell's child objects along. Static state is shared by all blocks: a
 * sprite table keyed by block type and icon, built lazily by Initialize from AssetHandler and the
 * last loaded asteroid type, plus per-type counters of spawned and destroyed blocks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseBlock : IBlock
{
    /// <summary>
    /// Backing field for IconType; write it through the property so the grid's sprite is refreshed.
    /// </summary>
    private EIcon icon;
    
    /// <summary>
    /// Incremented once per constructed block. It is created by the constructor if missing and
    /// replaced by Initialize.
    /// </summary>
    public static Dictionary<EBlockType, int> SpawnedBlockCount { get; protected set; }

    /// <summary>
    /// Incremented in OnDestroy. It is created alongside SpawnedBlockCount in the constructor or
    /// Initialize.
    /// </summary>
    public static Dictionary<EBlockType, int> DestroyedBlockCount { get; protected set; }

    // Icons
    private static DualKeyDictionary<EBlockType, EIcon, Sprite> icons;

    /// <summary>
    /// The first read builds the table through Initialize. That also replaces both counters and
    /// sets the board background, so the first read must come after AssetHandler.Instance exists
    /// and the asteroid type is loaded.
    /// </summary>
    public static DualKeyDictionary<EBlockType, EIcon, Sprite> Icons
    {
        get
        {
            if (icons == null)
            {
                Initialize();
            }

            return icons;
        }

        private set { icons = value; }
    }

    /// <summary>
    /// May be null for a detached block. The constructor and the IconType setter check for null,
    /// but Update, Move and AllowConnection use it directly and need a parent.
    /// </summary>
    public BaseGrid Parent { get; protected set; }

    [Expose] public bool IsItem { get; protected set; }

    [Expose] public bool IsPowerup { get; protected set; }

    [Expose] public string Name { get; protected set; }

    [Expose] public EBlockType BlockType { get; protected set; }

    [Expose] public int Health { get; protected set; }

    [Expose] public bool IsMineable { get; protected set; }

    [Expose] public bool IsPhysicsAffected { get; protected set; }

    [Expose] public bool IsInvincible { get; protected set; }

    [Expose] public bool IsSpawnable { get; protected set; }

    [Expose] public bool IsShuffleUneffected { get; protected set; }

    [Expose] public bool IsCellFilling { get; protected set; }

    [Expose] public bool IsNeutral { get; protected set; }

    [Expose] public bool IsResource { get; protected set; }

    /// <summary>
    /// Assigned only through SetSpawnOnDestroy.
    /// </summary>
    [Expose] public EBlockType BlockSpawnedOnDestroy { get; protected set; }

    [Expose] public bool IsHazard { get; protected set; }

    [Expose] public bool HasNoSprite { get; protected set; }

    public bool IsBlockingDiagonal { get; protected set; }

    public EBlockInteractionState BlockInteractionState { get; protected set; }

    /// <summary>
    /// Distance in cells between where the block is drawn and its GridCell; UpdatePosition adds it
    /// to the cell coordinates. A value of zero means the block has settled.
    /// </summary>
    public Vector2 Offset { get; protected set; }

    public Point2 GridCell { get; protected set; }

    /// <summary>
    /// Changes only through IncreaseTurnsAlive.
    /// </summary>
    public int TurnsAlive { get; protected set; }

    /// <summary>
    /// Net count of ReceiveComboTouch calls minus EndComboTouch calls. Released sets it back to 0.
    /// </summary>
    public int ConnectionsToCombo { get; protected set; }

    /// <summary>
    /// Same counting scheme as ConnectionsToCombo, fed by the item combo touch methods.
    /// </summary>
    public int ItemConnectionsToCombo { get; protected set; }

    public bool IsPartOfCombo { get; protected set; }

    public Color Color { get; protected set; }

    /// <summary>
    /// Setting this pushes the matching sprite to the grid when a parent exists, so changing the
    /// icon is enough to change the visual.
    /// </summary>
    public EIcon IconType
    {
        get { return icon; }
        set
        {
            icon = value;
            
            if (Parent != null)
            {
                Parent.ChangeSprite(this, Icon);
            }
        }
    }
    
    public bool IsConnectedToCombo
    {
        get { return ConnectionsToCombo > 0; }
    }

    public bool IsItemConnectedToCombo
    {
        get { return ItemConnectionsToCombo > 0; }
    }

    public bool HasMoved { get; set; }

    public bool IsInvincibleForThisRound { get; set; }

    /// <summary>
    /// True while the block is still sliding, so ReceiveHold ignores touches until it settles.
    /// </summary>
    public bool IsBlocked
    {
        get { return (Offset.magnitude > 0f); }
    }

    private bool WasHighlighted { get; set; }

    private float Size { get; set; }

    /// <summary>
    /// Eased toward 0 or 1 in Update and used as the blend factor between grey and white.
    /// </summary>
    private float HighlightLevel { get; set; }

    /// <summary>
    /// Null when the table has no entry for the current IconType.
    /// </summary>
    public Sprite Icon
    {
        get { return Icons.ContainsKey(IconType) ? Icons[IconType] : null; }
    }

    /// <summary>
    /// Parent is assigned before IconType so the IconType setter can already push a sprite. Each
    /// construction adds one to SpawnedBlockCount for its type.
    /// </summary>
    public BaseBlock(BaseGrid parent, Point2 gridCell, EBlockType blockType, EIcon iconType, bool skipFallingAnimation = false)
    {
        Parent = parent;
        BlockInteractionState = EBlockInteractionState.Idle;

        BlockType = blockType;
        Name = BlockType.ToString();
        GridCell = gridCell;
        IconType = iconType;
        // Subclass constructor bodies run after this line, so IsInvincible still holds its default
        // false here. In the base class, skipFallingAnimation alone decides the start. Example: a
        // block in row 3 starts with Offset (0, -4), which draws it at row -1, one row above the
        // board, and it falls in from there.
        Offset = (!IsInvincible && !skipFallingAnimation) ? new Vector2(0f, -(gridCell.Y + 1f)) : Vector2.zero;
        IsInvincibleForThisRound = false;
        IsBlockingDiagonal = false;
        Color = Color.white;

        if (Parent != null)
        {
            Parent.ChangeSprite(this, Icon);

            // Flags the grid as animating, because the new block starts with a non-zero Offset.
            Parent.BlocksAreDropping = true;
        }
        UpdatePosition();

        // The counters may not exist yet if no block has been built and Initialize has not run.
        if (SpawnedBlockCount == null)
        {
            SpawnedBlockCount = new Dictionary<EBlockType, int>();
        }
        if (DestroyedBlockCount == null)
        {
            DestroyedBlockCount = new Dictionary<EBlockType, int>();
        }

        // Example: the third Gold block constructed since the last reset makes the Gold entry 3.
        if (SpawnedBlockCount.ContainsKey(BlockType))
        {
            SpawnedBlockCount[BlockType]++;
        }
        else
        {
            SpawnedBlockCount.Add(BlockType, 1);
        }
    }

    /// <summary>
    /// Replaces the sprite table and both counters. Call it after a level's asteroid type is set,
    /// since rubble, scene and background sprites depend on LastLoadedAsteroidType.
    /// </summary>
    public static void Initialize()
    {
        SpawnedBlockCount = new Dictionary<EBlockType, int>();
        DestroyedBlockCount = new Dictionary<EBlockType, int>();

        Icons = new DualKeyDictionary<EBlockType, EIcon, Sprite>();

        Icons.Add(EBlockType.Default, EIcon.Default, AssetHandler.Instance.Default);
        Icons.Add(EBlockType.Container, EIcon.Container, AssetHandler.Instance.Container);
        Icons.Add(EBlockType.Container, EIcon.DamagedContainer_1, AssetHandler.Instance.DamagedContainer_1);
        Icons.Add(EBlockType.Container, EIcon.DamagedContainer_2, AssetHandler.Instance.DamagedContainer_2);
        Icons.Add(EBlockType.Container, EIcon.DamagedContainer_3, AssetHandler.Instance.DamagedContainer_3);
        Icons.Add(EBlockType.Water, EIcon.Water, AssetHandler.Instance.Water);
        Icons.Add(EBlockType.Deuterium, EIcon.Deuterium, AssetHandler.Instance.Deuterium);
        Icons.Add(EBlockType.Gold, EIcon.Gold, AssetHandler.Instance.Gold);
        Icons.Add(EBlockType.Minerals, EIcon.Minerals, AssetHandler.Instance.Minerals);
        Icons.Add(EBlockType.Crystal, EIcon.Crystal, AssetHandler.Instance.Crystal);
        Icons.Add(EBlockType.Iridium, EIcon.Iridium, AssetHandler.Instance.Iridium);
        Icons.Add(EBlockType.Magnetite, EIcon.Magnetite, AssetHandler.Instance.Magnetite);
        Icons.Add(EBlockType.OrganicNanotubes, EIcon.OrganicNanotubes, AssetHandler.Instance.OrganicNanotubes);
        Icons.Add(EBlockType.Petrochemicals, EIcon.Petrochemicals, AssetHandler.Instance.Petrochemicals);
        Icons.Add(EBlockType.Diamond, EIcon.Diamond, AssetHandler.Instance.Diamond);
        Icons.Add(EBlockType.Vulcano, EIcon.Vulcano_01, AssetHandler.Instance.Vulcano_01);
        Icons.Add(EBlockType.Vulcano, EIcon.Vulcano_02, AssetHandler.Instance.Vulcano_02);
        Icons.Add(EBlockType.Vulcano, EIcon.Vulcano_03, AssetHandler.Instance.Vulcano_03);
        Icons.Add(EBlockType.Vulcano, EIcon.Vulcano_04, AssetHandler.Instance.Vulcano_04);
        Icons.Add(EBlockType.Vulcano, EIcon.Vulcano_05, AssetHandler.Instance.Vulcano_05);
        Icons.Add(EBlockType.Magma, EIcon.Magma_1, AssetHandler.Instance.Magma_1);
        Icons.Add(EBlockType.Magma, EIcon.Magma_2, AssetHandler.Instance.Magma_2);
        Icons.Add(EBlockType.Magma, EIcon.Magma_3, AssetHandler.Instance.Magma_3);
        Icons.Add(EBlockType.FreezeUp, EIcon.FreezeUp_1, AssetHandler.Instance.FreezeUp_1);
        Icons.Add(EBlockType.FreezeUp, EIcon.FreezeUp_2, AssetHandler.Instance.FreezeUp_2);
        Icons.Add(EBlockType.FreezeUp, EIcon.FreezeUp_3, AssetHandler.Instance.FreezeUp_3);
        Icons.Add(EBlockType.DefaultItem, EIcon.DefaultItem, AssetHandler.Instance.DefaultItem);
        Icons.Add(EBlockType.HorizontalItem, EIcon.HorizontalItem_H, AssetHandler.Instance.HorizontalItem_H);
        Icons.Add(EBlockType.HorizontalItem, EIcon.HorizontalItem_V, AssetHandler.Instance.HorizontalItem_V);
        Icons.Add(EBlockType.VerticalItem, EIcon.VerticalItem_V, AssetHandler.Instance.VerticalItem_V);
        Icons.Add(EBlockType.VerticalItem, EIcon.VerticalItem_H, AssetHandler.Instance.VerticalItem_H);
        Icons.Add(EBlockType.CircleItem, EIcon.CircleItem, AssetHandler.Instance.CircleItem);
        Icons.Add(EBlockType.AllOfAKindItem, EIcon.AllOfAKindItem_1, AssetHandler.Instance.AllOfAKindItem_1);
        Icons.Add(EBlockType.AllOfAKindItem, EIcon.AllOfAKindItem_2, AssetHandler.Instance.AllOfAKindItem_2);
        Icons.Add(EBlockType.AllOfAKindItem, EIcon.AllOfAKindItem_3, AssetHandler.Instance.AllOfAKindItem_3);
        Icons.Add(EBlockType.AllOfAKindItem, EIcon.AllOfAKindItem_4, AssetHandler.Instance.AllOfAKindItem_4);
        Icons.Add(EBlockType.AllOfAKindItem, EIcon.AllOfAKindItem_5, AssetHandler.Instance.AllOfAKindItem_5);
        // Connector sprites come from arrays, read at indices 0 to 2 for each of the five groups.
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_1_1, AssetHandler.Instance.ConnectorItem_1[0]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_1_2, AssetHandler.Instance.ConnectorItem_1[1]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_1_3, AssetHandler.Instance.ConnectorItem_1[2]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_2_1, AssetHandler.Instance.ConnectorItem_2[0]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_2_2, AssetHandler.Instance.ConnectorItem_2[1]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_2_3, AssetHandler.Instance.ConnectorItem_2[2]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_3_1, AssetHandler.Instance.ConnectorItem_3[0]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_3_2, AssetHandler.Instance.ConnectorItem_3[1]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_3_3, AssetHandler.Instance.ConnectorItem_3[2]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_4_1, AssetHandler.Instance.ConnectorItem_4[0]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_4_2, AssetHandler.Instance.ConnectorItem_4[1]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_4_3, AssetHandler.Instance.ConnectorItem_4[2]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_5_1, AssetHandler.Instance.ConnectorItem_5[0]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_5_2, AssetHandler.Instance.ConnectorItem_5[1]);
        Icons.Add(EBlockType.ConnectorItem, EIcon.ConnectorItem_5_3, AssetHandler.Instance.ConnectorItem_5[2]);
        Icons.Add(EBlockType.RecolorItem, EIcon.PowerupRecolor, AssetHandler.Instance.PowerupRecolor);
        Icons.Add(EBlockType.CrossItem, EIcon.PowerupCross, AssetHandler.Instance.PowerupCross);
        Icons.Add(EBlockType.HazardCleanerItem, EIcon.PowerupHazard, AssetHandler.Instance.PowerupHazard);

        // These stay null for any asteroid type without a case below. For Comet, only the blocker
        // array stays null.
        Sprite[] tileBlockerSprites = null;
        Sprite unbreakableSceneSprite = null;
        Sprite backgroundSprite = null;
        Sprite filledSceneSprite = null;

        switch (LevelManager.LastLoadedAsteroidType)
        {
            case EAsteroidType.Rock:
                tileBlockerSprites = AssetHandler.Instance.RockBlocker;
                unbreakableSceneSprite = AssetHandler.Instance.RockUnbreak;
                backgroundSprite = AssetHandler.Instance.RockBoard;
                filledSceneSprite = AssetHandler.Instance.RockUnbreakFilled;
                break;
            case EAsteroidType.Gas:
                tileBlockerSprites = AssetHandler.Instance.GasBlocker;
                unbreakableSceneSprite = AssetHandler.Instance.GasUnbreak;
                backgroundSprite = AssetHandler.Instance.GasBoard;
                filledSceneSprite = AssetHandler.Instance.GasUnbreakFilled;
                break;
            case EAsteroidType.Ice:
                tileBlockerSprites = AssetHandler.Instance.IceBlocker;
                unbreakableSceneSprite = AssetHandler.Instance.IceUnbreak;
                backgroundSprite = AssetHandler.Instance.IceBoard;
                filledSceneSprite = AssetHandler.Instance.IceUnbreakFilled;
                break;
            case EAsteroidType.Fire:
                tileBlockerSprites = AssetHandler.Instance.FireBlocker;
                unbreakableSceneSprite = AssetHandler.Instance.FireUnbreak;
                backgroundSprite = AssetHandler.Instance.FireBoard;
                filledSceneSprite = AssetHandler.Instance.FireUnbreakFilled;
                break;
            case EAsteroidType.Comet:
                unbreakableSceneSprite = AssetHandler.Instance.CometUnbreak;
                backgroundSprite = AssetHandler.Instance.CometBoard;
                filledSceneSprite = AssetHandler.Instance.CometUnbreakFilled;
                break;
        }

        // Each blocker array needs at least six entries: indices 0 to 4 are boulder stages and 5
        // is debris. Comet adds no Rubble or Debris icons.
        if (tileBlockerSprites != null)
        {
           Icons.Add(EBlockType.Rubble, EIcon.Boulder_1, tileBlockerSprites[0]);
           Icons.Add(EBlockType.Rubble, EIcon.Boulder_2, tileBlockerSprites[1]);
           Icons.Add(EBlockType.Rubble, EIcon.Boulder_3, tileBlockerSprites[2]);
           Icons.Add(EBlockType.Rubble, EIcon.Boulder_4, tileBlockerSprites[3]);
           Icons.Add(EBlockType.Rubble, EIcon.Boulder_5, tileBlockerSprites[4]);
           Icons.Add(EBlockType.Debris, EIcon.Debris, tileBlockerSprites[5]);
        }

        // These are added even when the sprite is null, so Icon then returns null for scene
        // blocks.
        Icons.Add(EBlockType.Scene, EIcon.Scene, unbreakableSceneSprite);
        Icons.Add(EBlockType.FilledScene, EIcon.FilledScene, filledSceneSprite);

        // Needs a scene object named GridPanel with an Image component. Test levels skip this
        // step.
        if (LevelManager.LastLoadedAsteroidType != EAsteroidType.Test)
        {
           GameObject.Find("GridPanel").GetComponent<Image>().sprite = backgroundSprite;
        }
        
    }

    /// <summary>
    /// Clears the existing dictionaries, so they must already exist through Initialize or a
    /// constructed block.
    /// </summary>
    public static void ResetBlockCounts()
    {
        SpawnedBlockCount.Clear();
        DestroyedBlockCount.Clear();
    }

    public void IncreaseTurnsAlive()
    {
        TurnsAlive++;
    }

    /// <summary>
    /// A block connects when its type is the grid's current combo type. An item also connects when
    /// its activation type matches and the chain already has at least 2 inputs. Example: with Gold
    /// as the combo type, a Gold-activated item is refused at 1 input and accepted at 2.
    /// </summary>
    public virtual bool AllowConnection(IBlock other)
    {
        if (other.BlockType == Parent.LastComboType)
        {
            return true;
        }

        // an item activated by the current combo type connects once the chain is long enough
        if (other.IsItem)
        {
            var item = (BaseItemBlock) other;
            if (item.ActivationBlockType == Parent.LastComboType && Parent.DamageChain.InputLength() >= 2)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The base block refuses every swap; subclasses override this to allow one.
    /// </summary>
    public virtual bool AllowSwap(IBlock other)
    {
        return false;
    }

    /// <summary>
    /// Runs each frame in three phases: slide Offset toward zero, try a diagonal fall once settled,
    /// then resize and tint the cell. Finally it reports to the grid whether the block is still
    /// moving.
    /// </summary>
    public virtual void Update()
    {
        if (Offset != Vector2.zero)
        {
            Parent.BlocksAreDropping = true;
        }

        // Offsets of 0.03 cells or less count as at rest.
        if (Offset.magnitude > 0.03f)
        {
            Parent.BlockIsMoving(this);

            // Between 0.03 and 0.05 the offset snaps to zero instead of creeping.
            if (Offset.magnitude < 0.05f)
            {
                Offset = Vector2.zero;
            }
            else
            {
                // Moves at 8 cells per second along the offset direction. At 60 fps a frame moves
                // about 0.133 cells, so the 4-cell spawn drop takes about half a second.
                var deltaOffset = (Time.deltaTime * 8f) * Offset.normalized;
                // Clamps the step so the block cannot overshoot its cell.
                if (deltaOffset.magnitude > Offset.magnitude)
                {
                    Offset = Vector2.zero;
                }
                else
                {
                    // move closer towards new position
                    Offset = Offset - deltaOffset;
                }
            }

            // On arrival the grid re-evaluates the cell's state.
            if (Offset.magnitude <= 0.05f)
            {
                Offset = Vector2.zero;
                Parent.UpdateCellBlockState(GridCell);
            }
            
            UpdatePosition();
        }

        // Diagonal sliding is tried only when the block is at rest, is physics-affected, the grid
        // is not destroying, and it cannot drop straight down.
        if (Offset.magnitude <= 0.03f)
        {
            if (IsPhysicsAffected && Parent.GridInteractionState != EGridInteractionState.Destroy && !Parent.CanDropVertically(GridCell))
            {
                // Frozen item blocks never fall diagonally
                var canDropDiagonal = true;
                if (IsItem)
                {
                    var itemBlock = (BaseItemBlock) this;
                    canDropDiagonal = !itemBlock.FreezeInPlace;
                }

                // Down-left is tried first. didFall is set once the left path is open, even if the
                // Move below does not happen, and then down-right is not tried this frame.
                var didFall = false;
                if (canDropDiagonal && Parent.HasDownLeft(GridCell, false) && Parent.DownLeft(GridCell, true) == null)
                {
                    // The path counts as open either around the left corner then down, or down
                    // then left. Rows grow downward, so Y + 1 is the row below.
                    if (!Parent.IsLeftBlocked(GridCell) && !Parent.IsDownBlocked(new Point2(GridCell.X - 1, GridCell.Y)) ||
                        !Parent.IsDownBlocked(GridCell) && !Parent.IsLeftBlocked(new Point2(GridCell.X, GridCell.Y + 1)))
                    {
                        // The move happens only when the block that FindUpperBlock returns for the
                        // target cell cannot itself drop vertically. On Test asteroids it also
                        // happens when no block is returned.
                        var block = Parent.FindUpperBlock(new Point2(GridCell.X - 1, GridCell.Y + 1));
                        if (block != null && !Parent.CanDropVertically(block.GridCell)
                            || (block == null && BaseGrid.CurrentLevel.AsteroidType == EAsteroidType.Test))
                        {
                             Move(new Point2(GridCell.X - 1, GridCell.Y + 1));
                        }
                        didFall = true;
                    }
                }

                if (canDropDiagonal && !didFall && Parent.HasDownRight(GridCell, false) && Parent.DownRight(GridCell, true) == null)
                {
                    if (!Parent.IsRightBlocked(GridCell) && !Parent.IsDownBlocked(new Point2(GridCell.X + 1, GridCell.Y)) ||
                        !Parent.IsDownBlocked(GridCell) && !Parent.IsRightBlocked(new Point2(GridCell.X, GridCell.Y + 1)))
                    {
                        var block = Parent.FindUpperBlock(new Point2(GridCell.X + 1, GridCell.Y + 1));
                        if (block != null && !Parent.CanDropVertically(block.GridCell)
                            || (block == null && BaseGrid.CurrentLevel.AsteroidType == EAsteroidType.Test))
                        {
                            Move(new Point2(GridCell.X + 1, GridCell.Y + 1));
                        }
                    }
                }
            }
        }

        // The visual update needs an existing cell object and skips invincible blocks.
        if (!IsInvincible && Parent.Cells[GridCell.X, GridCell.Y] != null)
        {
            if (!IsCellFilling)
            {
                // Chain members wobble at the grid's WobbleSize once the chain exceeds 2 inputs
                // and the grid is not destroying. Otherwise the cell is drawn at 80% of CellWidth.
                var size = (IsPartOfCombo && Parent.DamageChain.InputLength() > 2 && Parent.GridInteractionState != EGridInteractionState.Destroy) ? Parent.WobbleSize : Parent.CellWidth * 0.8f;
                Parent.UpdateCellSize(Parent.Cells[GridCell.X, GridCell.Y], size);
            }

            // The target is full brightness when the block is highlighted or no chain is in
            // progress. Otherwise it dims.
            var highlightTarget = (Parent.IsEnabled && (IsHighlighted || (Parent.DamageChain.InputLength() == 0 && Parent.GridInteractionState != EGridInteractionState.Destroy))) ? 1f : 0f;

            // Closes a third of the remaining gap each frame. From 0 toward 1 it goes 0.333,
            // 0.556, 0.704.
            HighlightLevel += (highlightTarget - HighlightLevel)/3f;
            // Blends between grey at 0.4 and white.
            Color = Color.Lerp( new Color(0.4f, 0.4f, 0.4f) , Color.white , HighlightLevel);
            if (!HasNoSprite)
            {
                Parent.Cells[GridCell.X, GridCell.Y].GetComponent<Image>().color = Color;
            }

            // Child objects of the cell get the same tint as the block.
            if (Parent.Cells[GridCell.X, GridCell.Y].childCount > 0)
            {
                foreach (Transform child in Parent.Cells[GridCell.X, GridCell.Y])
                {
                    child.GetComponent<Image>().color = Color;
                }
            }
        }

        // A zero Offset reports the block as stopped. Otherwise the grid stays marked as dropping.
        if (Offset == Vector2.zero)
        {
            Parent.BlockStoppedMoving(this);
        }
        else
        {
            Parent.BlocksAreDropping = true;
        }
    }

    /// <summary>
    /// Snaps the block onto its cell immediately.
    /// </summary>
    public void ResetOffset()
    {
        Offset = Vector2.zero;
        UpdatePosition();
    }

    /// <summary>
    /// Example: an offset of (0, -1) draws the block one row above its cell until Update slides it
    /// down.
    /// </summary>
    public void SetOffset(Vector2 newOffset)
    {
        Offset = newOffset;
        UpdatePosition();
    }

    /// <summary>
    /// Changes only the coordinate. Parent.Data and the drawn position are left as they are.
    /// </summary>
    public void SetGridCell(Point2 newGridCell)
    {
        GridCell = newGridCell;
    }

    /// <summary>
    /// Centres the cell's RectTransform on column X + Offset.x and row Y + Offset.y, with Y flipped
    /// so row 0 is at the top. Example: an 800-wide panel with 8 columns gives 100 per cell, so X =
    /// 0 maps to 50 - 400 = -350.
    /// </summary>
    protected void UpdatePosition()
    {
        if (Parent != null && Parent.Cells[GridCell.X, GridCell.Y] != null)
        {
            var rect = Parent.Cells[GridCell.X, GridCell.Y].GetComponent<RectTransform>();
            rect.localPosition = new Vector3(
                Parent.PanelWidth / Parent.Width * (GridCell.X + Offset.x + 0.5f) - Parent.PanelWidth / 2f,
                -(Parent.PanelHeight / Parent.Height * (GridCell.Y + Offset.y + 0.5f) - Parent.PanelHeight / 2f),
                0f
            );
        }
    }

    // Move this block to that grid cell and move the other block to this grid
    public virtual void Switch(IBlock other)
    {
        // Neither Move clears its old Data slot, because each slot is overwritten by the other
        // block. The other block clears its sprite first; this block keeps its sprite until its
        // final ChangeSprite.
        var originalCell = other.GridCell;
        other.Move(GridCell, false, false, true);
        Move(originalCell, false, false, false);
    }

    /// <summary>
    /// Updates Parent.Data, keeps the block drawn where it was by adjusting Offset, carries the
    /// cell's child objects over, and reassigns the sprite.
    /// </summary>
    public virtual void Move(Point2 gridCell, bool clearOldCell = true, bool forceMove = false, bool clearSprite = true)
    {
        Parent.BlocksAreDropping = true;

        var originalCell = GridCell;
        if (clearSprite)
        {
            Parent.ChangeSprite(this, null);
        }

        // Invincible blocks stay put unless forceMove is set. The sprite clearing above has
        // already happened by this point.
        if (IsInvincible && !forceMove)
        {
            return;
        }

        // Example: moving from (2,3) to (2,4) gives offset (0,1). Offset becomes (0,-1), so the
        // block is still drawn at row 3 and Update slides it down.
        var offset = (Vector2) (gridCell - GridCell);

        // Switch passes false because the old slot is already taken by the other block.
        if (clearOldCell)
        {
            Parent.Data[GridCell.X, GridCell.Y] = null;
        }

        GridCell = gridCell;
        Parent.Data[GridCell.X, GridCell.Y] = this;

        if (IsCellFilling)
        {
            Parent.UpdateCellSize(Parent.Cells[GridCell.X, GridCell.Y], Parent.CellWidth);
        }

        Offset = Offset - offset;

        // Removes leftovers at the destination before the moved children arrive.
        foreach (Transform t in Parent.Cells[GridCell.X, GridCell.Y])
        {
            GameObject.Destroy(t.gameObject);
        }

        // SetParent removes a child from the old cell, so index 0 is always the next child and the
        // loop ends when the cell is empty.
        while (Parent.Cells[originalCell.X, originalCell.Y].childCount > 0)
        {
            var child = Parent.Cells[originalCell.X, originalCell.Y].GetChild(0);
            child.SetParent(Parent.Cells[GridCell.X, GridCell.Y]);
            child.GetComponent<RectTransform>().localPosition = Vector3.zero;
        }

        UpdatePosition();

        Parent.ChangeSprite(this, Icon);
    }

    public void SetSpawnOnDestroy(EBlockType blockType)
    {
        BlockSpawnedOnDestroy = blockType;
    }

    // If a block gets touch, you could start a new chain
    public virtual void ReceiveHold()
    {
        if (!IsBlocked)
        {
            BlockInteractionState = EBlockInteractionState.Drag;
        }
    }

    // If a chain is already present, and the block receives a touch, you could connect both blocks
    public virtual void ReceiveTouch(EBlockType other)
    {
    }

    /// <summary>
    /// Paired with EndComboTouch; the difference gives IsConnectedToCombo.
    /// </summary>
    public virtual void ReceiveComboTouch(EBlockType other)
    {
        ConnectionsToCombo++;
    }

    public virtual void EndComboTouch(EBlockType other)
    {
        ConnectionsToCombo--;
    }

    public virtual void ReceiveItemComboTouch(EBlockType other)
    {
        ItemConnectionsToCombo++;
    }

    public virtual void EndItemComboTouch(EBlockType other)
    {
        ItemConnectionsToCombo--;
    }

    /// <summary>
    /// Pitch rises with chain length but flattens: with n inputs beyond the first, pitch is 1 +
    /// 0.05 * 0.97^n * n. Example: 3 inputs give n = 2 and a pitch of about 1.094.
    /// </summary>
    public virtual void AddToCombo()
    {
        var length = Parent.DamageChain.InputLength() - 1;
        var pitch = 1f + 0.05f * Mathf.Pow(0.97f, length) * length;
        SFXManager.Instance.PlaySound(SFXManager.Instance.ChainAddSFX, pitch);
        IsPartOfCombo = true;
    }

    public virtual void RemoveFromCombo(bool comboSuccessful)
    {
        IsPartOfCombo = false;
    }

    /// <summary>
    /// Counts the destruction by type, then plays the sound, which subclasses can change through
    /// PlayDestroySound.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (DestroyedBlockCount.ContainsKey(BlockType))
        {
            DestroyedBlockCount[BlockType]++;
        }
        else
        {
            DestroyedBlockCount.Add(BlockType, 1);
        }

        PlayDestroySound();
    }

    protected virtual void PlayDestroySound()
    {
        SFXManager.Instance.PlaySound(SFXManager.Instance.CollectResourceSFX, 1f);
    }

    /// <summary>
    /// Always false when the grid is disabled. While an item is connected, the item's own test
    /// replaces the "matches the combo type" clause.
    /// </summary>
    public virtual bool IsHighlighted
    {
        get
        {
            // special case for item connections
            if (BaseItemBlock.LastConnectedItem != null)
            {
                return (IsNeutral || Parent.DamageChain.GetDamageList().Contains(this) || BaseItemBlock.LastConnectedItem.IsBlockHighlighted(this)) && Parent.IsEnabled;
            }

            return (IsNeutral
                    || Parent.DamageChain.GetDamageList().Contains(this)
                    || (BlockType == Parent.LastComboType && Parent.GridInteractionState != EGridInteractionState.Destroy))
                   && Parent.IsEnabled;
        }
    }

    /// <summary>
    /// Clears the per-round flags and both counters, then leaves the combo through the virtual
    /// RemoveFromCombo.
    /// </summary>
    public virtual void Released(bool comboSuccessful)
    {
        IsInvincibleForThisRound = false;
        ConnectionsToCombo = 0;
        ItemConnectionsToCombo = 0;
        RemoveFromCombo(comboSuccessful);
    }

    public virtual void OnNeighbourDestroyed()
    {
    }

    /// <summary>
    /// Nothing happens while either invincibility flag is set. Health is not clamped and can go
    /// below zero.
    /// </summary>
    public virtual void DecreaseHealth(int amount)
    {
        if (!IsInvincible && !IsInvincibleForThisRound)
        {
            Health -= amount;
        }
    }

    /// <summary>
    /// Counts all eight surrounding cells and also the block's own cell as neighbours.
    /// </summary>
    public bool IsNeighbor(IBlock other)
    {
        return (other != null)
            && (Mathf.Abs(GridCell.X - other.GridCell.X) <= 1f)
            && (Mathf.Abs(GridCell.Y - other.GridCell.Y) <= 1f);
    }

    /// <summary>
    /// Maps the offset (dx, dy), each from -1 to 1, to 0 to 8 as (dx + 1) + (dy + 1) * 3. Example:
    /// (1, 0) gives 5 and the same cell gives 4. Non-neighbours fall outside that range.
    /// </summary>
    public EDirection GetDirectionToNeighbor(IBlock other)
    {
        var direction = other.GridCell - GridCell;
        return (EDirection) ((direction.X + 1) + (direction.Y + 1) * 3);
    }
}
