/*
 * A line blocker that stops movement and combos, counts the combo links touching it, and loses one
 * health per round with an icon per health level.
 */
using UnityEngine;

/// <summary>
/// Line blocker that can be destroyed by combos next to it
/// </summary>
public class DestructableLineBlocker : BaseLineBlocker
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DestructableLineBlocker"/> class.
    /// </summary>
    /// <param name="parent">Parent.</param>
    public DestructableLineBlocker( BaseGrid parent, ELineBlockerOrientation lineBlockerOrientation, int index, int health = 3 )
        : base( parent, ELineBlockerType.Destructable, lineBlockerOrientation, index )
    {
        IsMovementBlocker = true;
        IsComboBlocker = true;
        Health = health;

        // Health 1 and 2 pick steps _1 and _2; any other value, including the default 3, picks _3.
        // The sprite actually painted comes from Icon, which numbers by 4 - Health, so Health 1
        // paints the _3 sprite.
        switch ( Health )
        {
            case 1:
                IconType = lineBlockerOrientation == ELineBlockerOrientation.Horizontal ? EIcon.Destructable_H_1 : EIcon.Destructable_V_1;
                break;

            case 2:
                IconType = lineBlockerOrientation == ELineBlockerOrientation.Horizontal ? EIcon.Destructable_H_2 : EIcon.Destructable_V_2;
                break;

            default:
                IconType = lineBlockerOrientation == ELineBlockerOrientation.Horizontal ? EIcon.Destructable_H_3 : EIcon.Destructable_V_3;
                break;
        }
    }

    #region overridden members of BaseLineBlocker

    public override void ReceiveComboTouch( EBlockType other )
    {
        // Paired with EndComboTouch; Released also resets the count to zero, so IsConnectedToCombo
        // only reflects the current combo.
        ConnectionsToCombo++;
    }

    public override void EndComboTouch( EBlockType other )
    {
        ConnectionsToCombo--;
    }

    public override void Released( bool comboSuccessful )
    {
        base.Released( comboSuccessful );
    }

    public override void DecreaseHealth( int amount )
    {
        // The base class applies at most one health loss per round, then the icon is reselected
        // from the new health.
        base.DecreaseHealth( amount );

        switch ( Health )
        {
            case 1:
                IconType = LineBlockerOrientation == ELineBlockerOrientation.Horizontal ? EIcon.Destructable_H_1 : EIcon.Destructable_V_1;
                break;

            case 2:
                IconType = LineBlockerOrientation == ELineBlockerOrientation.Horizontal ? EIcon.Destructable_H_2 : EIcon.Destructable_V_2;
                break;

            default:
                IconType = LineBlockerOrientation == ELineBlockerOrientation.Horizontal ? EIcon.Destructable_H_3 : EIcon.Destructable_V_3;
                break;
        }
    }
    #endregion
}
