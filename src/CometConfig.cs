/*
 * Holds the comet balancing values, which XML serialization fills, behind a lazily created shared
 * Instance. On first access the getter stores a default object and then calls
 * CometConfigIO.LoadData, which replaces it through the setter with the deserialized copy.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;


[Serializable]
public class CometConfig
{
    private static CometConfig instance;

    public int GameTime
    {
        get;
        set;
    }

    public int SpawnIntervalHours
    {
        get;
        set;
    }

    public Conversion Score2ResConversion
    {
        get;
        set;
    }

    public float CreditsConversionMultiplier
    {
        get;
        set;
    }

    public CometConfig()
    {
        // Starts with a non-null conversion object, so a config that is not overwritten by loading
        // still has one.
        Score2ResConversion = new Conversion();
    }

    public static CometConfig Instance
    {
        get
        {
            if (instance == null)
            {
                // Assigned before loading, so if LoadData fails and only logs, Instance still
                // returns this default object.
                instance = new CometConfig();
                CometConfigIO.LoadData();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }
}
