/*
 * Holds state and sprite handling for line blockers, which sit in the parent grid's horizontal or
 * vertical blocker transform arrays at Index. Building a blocker or setting IconType paints the
 * sprite computed by Icon onto that transform. Icon derives an EIcon name from blocker type,
 * orientation and, for destructable blockers, health. It then looks the name up in a static sprite
 * table that Initialize fills lazily from the last loaded asteroid type's assets. Health changes
 * go through DecreaseHealth and IncreaseHealth. A hit makes the blocker immune for the rest of the
 * round until Released clears the flag.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base class of line blocker
/// </summary>
public class BaseLineBlocker : ILineBlocker
{
    public BaseLineBlocker( BaseGrid parent, ELineBlockerType lineBlockerType, ELineBlockerOrientation lineBlockerOrientation, int index )
    {
        Parent = parent;
        LineBlockerType = lineBlockerType;
        LineBlockerOrientation = lineBlockerOrientation;
        Index = index;

        // A null parent skips all painting, leaving the blocker as data only.
        if ( Parent != null )
        {
            if ( LineBlockerOrientation == ELineBlockerOrientation.Horizontal )
            {
                if ( Parent.HorizontalLineBlockerTransform[Index] != null )
                {
                    // Runs before subclass constructors set Health, so a destructable blocker
                    // first paints with Health 0. Clamp(4 - 0, 1, 3) gives the _3 sprite; the
                    // subclass's IconType assignment repaints afterwards.
                    Parent.ChangeSprite( Parent.HorizontalLineBlockerTransform[Index], Icon );
                }
            }
            else
            {
                if ( Parent.VerticalLineBlockerTransform[Index] != null )
                {
                    Parent.ChangeSprite( Parent.VerticalLineBlockerTransform[Index], Icon );
                }
            }
        }
    }

    public BaseGrid Parent
    {
        get;
        protected set;
    }

    public ELineBlockerOrientation LineBlockerOrientation
    {
        get;
        protected set;
    }

    public int Index
    {
        get;
        protected set;
    }

    /// <summary>
    /// Shared by every line blocker; stays null until the first Icons read triggers Initialize.
    /// </summary>
    private static DualKeyDictionary<ELineBlockerType, EIcon, Sprite> icons = null;

    public static DualKeyDictionary<ELineBlockerType, EIcon, Sprite> Icons
    {
        get
        {
            // If Initialize finds no sprite set for the asteroid type, icons stays null and Icons
            // returns null.
            if ( icons == null )
            {
                Initialize();
            }
            return icons;
        }

        private set
        {
            icons = value;
        }
    }

    private EIcon icon;
    public EIcon IconType
    {
        get
        {
            return icon;
        }

        protected set
        {
            // The stored value is only returned by the getter. The sprite painted is recomputed by
            // Icon from type, orientation and health, not taken from this value.
            icon = value;
            if ( Parent != null )
            {
                if ( LineBlockerOrientation == ELineBlockerOrientation.Horizontal )
                {
                    Parent.ChangeSprite( Parent.HorizontalLineBlockerTransform[Index], Icon );
                }
                else
                {
                    Parent.ChangeSprite( Parent.VerticalLineBlockerTransform[Index], Icon );
                }
            }
        }
    }

    public Sprite Icon
    {
        get
        {
            EIcon icon;
            // Destructable names include a damage step of 4 - Health clamped to 1..3. Example:
            // horizontal with Health 3 gives "Destructable_H_1", Health 1 gives
            // "Destructable_H_3". Other types use "Type_H" or "Type_V". Enum.Parse throws if the
            // built name is not an EIcon member.
            switch ( LineBlockerType )
            {
                case ELineBlockerType.Destructable:
                    if ( LineBlockerType == ELineBlockerType.Default ) icon = EIcon.DefaultLineBlocker;
                    else icon = ( EIcon ) Enum.Parse( typeof( EIcon ), string.Format( "{0}_{1}_{2}", LineBlockerType.ToString(), ( LineBlockerOrientation == ELineBlockerOrientation.Horizontal ? "H" : "V" ), Mathf.Clamp( 4 - Health, 1, 3 ) ) );
                    break;

                default:
                    if ( LineBlockerType == ELineBlockerType.Default ) icon = EIcon.DefaultLineBlocker;
                    else icon = ( EIcon ) Enum.Parse( typeof( EIcon ), string.Format( "{0}_{1}", LineBlockerType.ToString(), ( LineBlockerOrientation == ELineBlockerOrientation.Horizontal ? "H" : "V" ) ) );
                    break;
            }

            // Unknown icons fall back to the sprite stored under EIcon.DefaultLineBlocker.
            if ( Icons.ContainsKey( icon ) )
            {
                return Icons[icon];
            }
            else
            {
                return Icons[EIcon.DefaultLineBlocker];
            }
        }
    }

    [Expose]
    public string Name
    {
        get;
        protected set;
    }

    [Expose]
    public ELineBlockerType LineBlockerType
    {
        get;
        protected set;
    }

    [Expose]
    public int Health
    {
        get;
        protected set;
    }

    [Expose]
    public bool IsMineable
    {
        get;
        protected set;
    }

    [Expose]
    public bool IsMovementBlocker
    {
        get;
        protected set;
    }

    [Expose]
    public bool IsComboBlocker
    {
        get;
        protected set;
    }

    [Expose]
    public bool IsInvincible
    {
        get;
        protected set;
    }

    public bool IsInvincibleForThisRound
    {
        get;
        protected set;
    }

    public int ConnectionsToCombo
    {
        get;
        protected set;
    }

    public bool IsConnectedToCombo
    {
        get
        {
            // True while at least one combo link touches this blocker.
            return ConnectionsToCombo > 0;
        }
    }

    public static void Initialize()
    {
        string lastLoadedAsteroidTypeString = LevelManager.LastLoadedAsteroidType.ToString();

        Sprite[] asteroidLineBlocker = null;
        // Asteroid types not listed leave the array null, so the existing table is kept.
        switch ( LevelManager.LastLoadedAsteroidType )
        {
            case EAsteroidType.Rock:
                asteroidLineBlocker = AssetHandler.Instance.RockLineBlocker;
                break;
            case EAsteroidType.Gas:
                asteroidLineBlocker = AssetHandler.Instance.GasLineBlocker;
                break;
            case EAsteroidType.Ice:
                asteroidLineBlocker = AssetHandler.Instance.IceLineBlocker;
                break;
            case EAsteroidType.Fire:
                asteroidLineBlocker = AssetHandler.Instance.FireLineBlocker;
                break;
        }

        if ( asteroidLineBlocker != null )
        {
            // The asset array must hold at least 8 sprites in this order: Scene V, H, then V/H
            // pairs for damage steps 1 to 3.
            DualKeyDictionary<ELineBlockerType, EIcon, Sprite> icons = new DualKeyDictionary<ELineBlockerType, EIcon, Sprite>();
            // The default sprite is taken from the shared asset set regardless of asteroid type.
            icons.Add( ELineBlockerType.Default, EIcon.DefaultLineBlocker, AssetHandler.Instance.Default );
            icons.Add( ELineBlockerType.Scene, EIcon.Scene_V, asteroidLineBlocker[0] );
            icons.Add( ELineBlockerType.Scene, EIcon.Scene_H, asteroidLineBlocker[1] );
            icons.Add( ELineBlockerType.Destructable, EIcon.Destructable_V_1, asteroidLineBlocker[2] );
            icons.Add( ELineBlockerType.Destructable, EIcon.Destructable_H_1, asteroidLineBlocker[3] );
            icons.Add( ELineBlockerType.Destructable, EIcon.Destructable_V_2, asteroidLineBlocker[4] );
            icons.Add( ELineBlockerType.Destructable, EIcon.Destructable_H_2, asteroidLineBlocker[5] );
            icons.Add( ELineBlockerType.Destructable, EIcon.Destructable_V_3, asteroidLineBlocker[6] );
            icons.Add( ELineBlockerType.Destructable, EIcon.Destructable_H_3, asteroidLineBlocker[7] );

            // Replaces the table for all blockers; each one shows the new sprites the next time it
            // is painted.
            Icons = icons;
        }
    }

    #region ILineBlocker implementations

    public void Update()
    {

    }

    /// <summary>
    /// Resets the combo connections and the invincibility for this round.
    /// </summary>
    /// <param name="comboSuccessful">Whether the combo was successful.</param>
    public virtual void Released( bool comboSuccessful )
    {
        // Called when a combo ends, so the next round starts with no links and damage allowed
        // again.
        ConnectionsToCombo = 0;
        IsInvincibleForThisRound = false;
    }

    public virtual void DecreaseHealth( int amount )
    {
        if ( !IsInvincible && !IsInvincibleForThisRound )
        {
            // Ignores amount and removes exactly one health. It then blocks further damage this
            // round, e.g. two hits in one round take 3 down to 2 only.
            Health--;
            IsInvincibleForThisRound = true;
        }
    }

    public virtual void IncreaseHealth( int amount )
    {
        if ( !IsInvincible )
        {
            // Also ignores amount, and unlike DecreaseHealth is not limited by the per-round flag.
            Health++;
        }
    }

    /// <summary>
    /// Does nothing here; destructable blockers count combo touches instead.
    /// </summary>
    public virtual void ReceiveComboTouch( EBlockType other )
    {

    }

    public virtual void EndComboTouch( EBlockType other )
    { }

    #endregion
}
