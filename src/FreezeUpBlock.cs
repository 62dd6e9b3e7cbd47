/*
 * An ice hazard that holds the block type the grid will spawn next. It overlays a health-based ice
 * sprite on its cell and spawns that frozen type in its place when destroyed. A neighbour
 * destruction removes at most one health per round, plays a hit sound and, through DecreaseHealth,
 * cancels any pending ice expansion. SpawnIceInNextRound sets the flag and shows an expand effect
 * until Reset clears both. AddSpawnEffect only adds a separate spawn effect.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Block based on BaseBlock to provide default blocker functionality with some item exklusive functionality
/// </summary>
public class FreezeUpBlock : BaseBlock
{
    public FreezeUpBlock( BaseGrid parent, Point2 gridCell, int health = 1, bool skipFallingAnimation = false )
        : base( parent, gridCell, EBlockType.FreezeUp, EIcon.FreezeUp_1, skipFallingAnimation )
    {
        IsPhysicsAffected = true;
        IsShuffleUneffected = true;
        IsMineable = false;
        Health = health;
        IsHazard = true;

        // A square overlay at 90% of the cell height, parented to the cell so it shows above the
        // frozen block's icon.
        GameObject iceObject = new GameObject( "IceIcon", typeof( RectTransform ), typeof( Image ) );
        iceObject.transform.SetParent( Parent.Cells[GridCell.X, GridCell.Y], false );
        iceObject.transform.GetComponent<RectTransform>().sizeDelta = new Vector2( Parent.CellHeight * 0.9f, Parent.CellHeight * 0.9f );
        iceObject.transform.localPosition = Vector3.zero;
        iceIcon = iceObject.GetComponent<Image>();

        EBlockType nextSpawnType = Parent.GetNextSpawnType();
        // Looks up the icon by block type, so BaseBlock.Icons must contain that type or GetKey
        // throws.
        SetFrozenBlockType( nextSpawnType , BaseBlock.Icons.GetKey(nextSpawnType) );
        RefreshIcon();
    }

    public bool SpawnIce
    {
        get;
        set;
    }

    private Image iceIcon;

    private Transform spawnIceEffect;

    #region overridden members of BaseBlock

    public override bool IsHighlighted
    {
        get
        {
            return base.IsHighlighted || IsConnectedToCombo;
        }
    }

    public override void OnNeighbourDestroyed()
    {
        if ( !IsInvincibleForThisRound )
        {
            DecreaseHealth( 1 );
            IsInvincibleForThisRound = true;
            SFXManager.Instance.PlaySound( SFXManager.Instance.IceHitSFX );
        }

        base.OnNeighbourDestroyed();
    }

    public override void OnDestroy()
    {
        // Spawns the frozen block into this cell before the base destroy handling runs.
        Parent.SpawnBlock( GridCell, BlockSpawnedOnDestroy, 1 );
        base.OnDestroy();
    }

    public void SetFrozenBlockType( EBlockType blockType, EIcon icon )
    {
        BlockSpawnedOnDestroy = blockType;
        IconType = icon;
    }

    public void SpawnIceInNextRound()
    {
        SpawnIce = true;

        // Kept in a field so that Reset, called by DecreaseHealth, can remove the effect.
        spawnIceEffect = UnityEngine.Object.Instantiate( HazardManager.Instance.FreezeUpExpand, Vector3.zero, Quaternion.identity ) as Transform;
        spawnIceEffect.name = "IceEffect";
        spawnIceEffect.SetParent( Parent.Cells[GridCell.X, GridCell.Y] );
        spawnIceEffect.localPosition = Vector3.zero;
        spawnIceEffect.GetComponent<RectTransform>().sizeDelta = new Vector2( Parent.CellHeight, Parent.CellHeight );
    }

    public void Reset()
    {
        SpawnIce = false;
        if ( spawnIceEffect != null )
        {
            UnityEngine.Object.Destroy( spawnIceEffect.gameObject );
            spawnIceEffect = null;
        }
    }

    public override void DecreaseHealth( int amount )
    {
        base.DecreaseHealth( amount );
        RefreshIcon();
        Reset(); // reset because the ice expanding is aborted
    }

    private void RefreshIcon()
    {
        // Health 1 and 2 pick their own ice sprites; any other value, including 0, shows
        // FreezeUp_3.
        switch ( Health )
        {
            case 1: iceIcon.sprite = BaseBlock.Icons[EIcon.FreezeUp_1]; break;
            case 2: iceIcon.sprite = BaseBlock.Icons[EIcon.FreezeUp_2]; break;
            default: iceIcon.sprite = BaseBlock.Icons[EIcon.FreezeUp_3]; break;
        }
    }

    #endregion

    public void AddSpawnEffect()
    {
        // This local hides the field, so Reset never removes this effect.
        Transform spawnIceEffect = UnityEngine.Object.Instantiate( HazardManager.Instance.FreezeUpSpawn, Vector3.zero, Quaternion.identity ) as Transform;
        spawnIceEffect.SetParent( Parent.Cells[GridCell.X, GridCell.Y] );
        spawnIceEffect.transform.localPosition = Vector3.zero;
        spawnIceEffect.GetComponent<RectTransform>().sizeDelta = new Vector2( Parent.CellHeight, Parent.CellHeight );
    }
}
