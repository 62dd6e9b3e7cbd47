/*
 * An empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class Globals : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
