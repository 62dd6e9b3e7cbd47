/*
 * Lets the player drag one of three powerups from the session UI onto the grid and spend it. Slot
 * i pairs a scene icon, its base location, a prebuilt item block, a block type, a cost and a
 * PowerupUpdateHandler. DragPowerup selects a slot, and Update moves that slot's icon with the
 * touch while previewing affected cells through the grid's damage chain. ReleasePowerup pays with
 * a stored powerup or with hard currency, then activates the block.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;


public class UpgradeHandler : MonoBehaviour {
    private PowerupUpdateHandler[] Powerups;

	public bool PowerupUsed { get; set; }

	private List<RectTransform> PowerupIcons;
	private List<RectTransform> PowerupDefaultLocations;

	private readonly EBlockType[] PowerupTypes = new[] {
		EBlockType.RecolorItem,
		EBlockType.CrossItem,
		EBlockType.HazardCleanerItem
	};

	private readonly int[] PowerupCosts = new[] {
		75,
		85,
		35
	};

	/// <summary>
	/// One template block per slot, moved onto a cell for preview and for activation.
	/// </summary>
	private IBlock[] BlockInstances = new IBlock[3];

	private int SelectedPowerupIndex = -1;

	private void Awake() {
		this.PowerupUsed = false;
		this.PowerupIcons = new List<RectTransform>();
		this.PowerupDefaultLocations = new List<RectTransform>();
		List<GameObject> icons = new List<GameObject>();
		icons.Add(GameObject.Find("PowerupIconInSession_1"));
		icons.Add(GameObject.Find("PowerupIconInSession_2"));
		icons.Add(GameObject.Find("PowerupIconInSession_3"));

		for(int i = 0; i < icons.Count; i++) {
			if(icons[i] != null) {
				this.PowerupIcons.Add(GameObject.Find("PowerupIconInSession_" + (i + 1)).GetComponent<RectTransform>());
				this.PowerupDefaultLocations.Add(GameObject.Find("PowerupBaseInSession_" + (i + 1)).GetComponent<RectTransform>());
                // Creates the block by reflection from the type name plus "Block", passing null, a
                // default Point2, 0 and true to its constructor.
                this.BlockInstances[i] = System.Activator.CreateInstance(Assembly.GetExecutingAssembly().GetType(this.PowerupTypes[i].ToString() + "Block"), new object[] { null, default(Point2), 0, true }) as IBlock;
			}
		}
	}

    private void Start()
    {
        Powerups = new PowerupUpdateHandler[3]
        {
            GameObject.Find("PowerupBaseInSession_1").GetComponent<PowerupUpdateHandler>(),
            GameObject.Find("PowerupBaseInSession_2").GetComponent<PowerupUpdateHandler>(),
            GameObject.Find("PowerupBaseInSession_3").GetComponent<PowerupUpdateHandler>()
        };
    }

	private void Update() {
		for(int i = 0; i < this.PowerupIcons.Count; i++) {
			// The selected icon follows the touch only while the focused asteroid is Moving and
			// the grid is enabled and idle; otherwise it eases home.
			if(SelectedPowerupIndex == i && CameraHandler.Focus != null && CameraHandler.Focus.GameState == EGameState.Moving && BaseGrid.Instance.IsEnabled && BaseGrid.Instance.GridInteractionState == EGridInteractionState.Idle) {
				this.PowerupIcons[i].position = new Vector3(InputHandler.LastTouchPosition.x, InputHandler.LastTouchPosition.y, this.PowerupDefaultLocations[i].position.z);
				Point2 gridCell;

				if(BaseGrid.Instance.GetGridCellFromPoint(this.PowerupIcons[i].position, out gridCell)) {
					IBlock destination = BaseGrid.Instance.Data[gridCell.X, gridCell.Y];

					// A cell qualifies if its block is not invincible, not an item and not
					// shuffle-unaffected, or if a hazard cleaner meets a hazard; anything else
					// clears the preview.
					if(destination != null && (!destination.IsInvincible && !destination.IsItem && !destination.IsShuffleUneffected || (BlockInstances[i].BlockType == EBlockType.HazardCleanerItem && destination.IsHazard))) {
						this.BlockInstances[i].SetGridCell(gridCell);
						BaseGrid.Instance.DamageChain.Refresh();

						// The check keeps the block from being added to the chain's inputs twice.
						if(!BaseGrid.Instance.DamageChain.ContainsInput(BlockInstances[i])) {
							BaseGrid.Instance.DamageChain.AddInput(BlockInstances[i]);
						}
					} else {
						BaseGrid.Instance.DamageChain.Clear();
					}
				} else {
					BaseGrid.Instance.DamageChain.Clear();
				}
				BaseGrid.Instance.RefreshHighlight();
			} else {
				// Each frame closes one sixth of the gap, so an icon 120 pixels away is 100 away
				// next frame, then about 83.
				this.PowerupIcons[i].position -= (PowerupIcons[i].position - PowerupDefaultLocations[i].position) / 6f;
			}
		}
	}

	public void DragPowerup(int index) {
		this.SelectedPowerupIndex = index;
	}

	public void ReleasePowerup(int index) {
		Point2 gridPoint;
		// Nothing is spent unless the preview has inputs and the icon is over a grid cell.
		if(BaseGrid.Instance.DamageChain.InputLength() > 0 && BaseGrid.Instance.GetGridCellFromPoint(this.PowerupIcons[index].position, out gridPoint)) {
			// A stored powerup is used first, then hard currency at the slot's cost (75, 85 or
			// 35). With neither, the diamond shop opens and the preview is cleared.
			if(PlayerStats.Instance.Powerups[index] > 0) {
				PlayerStats.Instance.ChangePowerupCount(index, -1);
				PlayerStats.SaveData();
				this.Powerups[index].UpdateUI(PlayerStats.Instance.Powerups[index], 3, PowerupCosts[index]);
				ActivateItem(index, gridPoint);
			} else if(ResourceManager.Instance.HasSufficientHardCurrency(this.PowerupCosts[index])) {
				ResourceManager.Instance.DecreaseHardCurrency(PowerupCosts[index]);
				ActivateItem(index, gridPoint);

				TrackingDNA.Instance.PremiumItemUsed(this.PowerupTypes[index].ToString(), BaseGrid.CurrentLevel.GUID, this.PowerupCosts[index]);
			} else {
				WindowManager.Instance.ShowWindow<DiamondShop>();
				BaseGrid.Instance.RefreshHighlight();
				BaseGrid.Instance.DamageChain.Clear();
			}
		}
		if(BaseGrid.Instance.IsEnabled && BaseGrid.Instance.GridInteractionState == EGridInteractionState.Idle) {
			BaseGrid.Instance.RefreshHighlight();
		}
		// Clearing the selection lets Update ease the icon home.
		this.SelectedPowerupIndex = -1;
	}

	private void ActivateItem(int index, Point2 gridCell) {
		// PowerupUsed is set only for slots 1 and 2, and only when more than one block would be
		// damaged.
		if(index != 0 && BaseGrid.Instance.DamageChain.DamageLength() > 1) {
			this.PowerupUsed = true;
		}
		this.BlockInstances[index].SetGridCell(gridCell);
		((BaseItemBlock)BlockInstances[index]).Activate();
		BaseGrid.Instance.UpdateReleased();
		// Snaps the icon home at once instead of easing it.
		this.PowerupIcons[index].position = this.PowerupDefaultLocations[index].position; // move powerup back as it was used
	}

	public void UpdateUI() {
        // Powerups is filled in Start, so calls before then do nothing.
        if (Powerups != null)
        {
            for (int i = 0; i < Powerups.Length; i++)
            {
                Powerups[i].UpdateUI(PlayerStats.Instance.Powerups[i], 3, PowerupCosts[i]);
            }
        }
	}
}
