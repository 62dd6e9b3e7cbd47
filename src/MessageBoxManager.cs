/*
 * Publishes the prefabs that MessageBox.Show uses; Instance is set only once Start has run.
 */
using UnityEngine;

public class MessageBoxManager : MonoBehaviour
{
    public Transform MessageBoxCancelOKPrefab;
    public Transform MessageBoxOKPrefab;

    public static MessageBoxManager Instance { get; set; }

    void Start()
    {
        Instance = this;
    }
}
