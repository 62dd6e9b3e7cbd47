using UnityEngine;

/// <summary>
/// Holds no logic; objectives are evaluated in BaseObjective.
/// </summary>
public class ObjectiveManager : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
