using UnityEngine;

using System.Collections.Generic;

public class GalaxyHandler : MonoBehaviour {
    /// <summary>
    /// Static registry filled in Start; entries are never removed, so UnlockAll also reaches
    /// handlers whose objects were destroyed.
    /// </summary>
    private static List<GalaxyHandler> Instances = new List<GalaxyHandler>();

    //hardcoded names of the indicator sprites. order matteres.
    private static List<string> SpriteNames = new List<string>() { "Indicator_Iridium", "Indicator_Nanotubes", "Indicator_Petrochemicals", "Indicator_Magnetite", "Indicator_Hidden_1", "Indicator_Hidden_2" };

    public string GalaxyNameID;
    public string RareResourceID;
    public Sprite RareResourceImage;

    public EBlockType RareResource;
    public int Index;
    // where it moves to when pressing the thing. 
    // The name of the scene is expected!
    public string DestinationScene;
    public EAsteroidType DestinationAsteroidType;

    //the Killswitch
    public bool OverrideIsUnlocked = false;

    //Icons for a locked sprite
    public Sprite LockSymbol;
    private Transform Sprite;

    
    //unlocks all planets
    public static void UnlockAll() {
        foreach (var instance in Instances) {
            instance.Unlock();
        }
    }

    // Use this for initialization
    public void Start() {
        //registers an instance
        if (!Instances.Contains(this)) {
            Instances.Add(this);
        }

        //Gets the respecive sprite from the hardcoded name list and updates it
        Sprite = GameObject.Find(SpriteNames[Index]).transform;
        UpdateSprite();

    }
    
    //updates the lock symbol
    private void UpdateSprite() {
        if (Sprite == null) {
            return;
        }
        Sprite.GetComponent<UnityEngine.UI.Image>().sprite = LockSymbol;
        // An unlocked galaxy keeps the lock sprite but fully transparent; a locked one shows it in
        // white.
        if (PlayerStats.Instance.IsGalaxyUnlocked(DestinationAsteroidType)) {
            // sets the opacity. Used instead of the Enable function because this is centralized in another place.
            // This constructor is used:  public Color (float r,float g, float b, float a);
            Sprite.GetComponent<UnityEngine.UI.Image>().color = new Color(0, 0, 0, 0);
        } else {
            // sets the opacity. Used instead of the Enable function because this is centralized in another place.
            // This constructor is used:  public Color (float r,float g, float b, float a);
            Sprite.GetComponent<UnityEngine.UI.Image>().color = Color.white;
        }   
    }

    //moves to the destination level
    public void GoToGalaxy() {
        // All three conditions must hold; the tutorial check comes last, so a locked galaxy or
        // empty scene never reaches TryExecuteGameAction.
        if (DestinationScene != string.Empty && PlayerStats.Instance.IsGalaxyUnlocked(DestinationAsteroidType) &&
        TutorialManager.Instance.TryExecuteGameAction(GetGoToGalaxyAction())) {
            // Stored so the map reopens facing this galaxy.
            GalaxyMap.SetLastVisitedGalaxy(Index);
            //Transitions to the destinationscene
            SceneTransition.Instance.StartFade(DestinationScene, transform.position);
        }
    }

    private EGameAction GetGoToGalaxyAction() {
        switch (DestinationAsteroidType) {
        case EAsteroidType.Rock:
            return EGameAction.GoToRockGalaxy;
        case EAsteroidType.Gas:
            return EGameAction.GoToGasGalaxy;
        case EAsteroidType.Ice:
            return EGameAction.GoToIceGalaxy;
        case EAsteroidType.Fire:
            return EGameAction.GoToFireGalaxy;
        // Any type other than the four galaxy types is treated as the comet.
        default:
            return EGameAction.GoToComet;
        }
    }

    //unlock galaxy
    public void Unlock() {
        // Persist first, then refresh the lock icon from the stored state.
        PlayerStats.Instance.UnlockGalaxy(DestinationAsteroidType);
        UpdateSprite();
    }
}
