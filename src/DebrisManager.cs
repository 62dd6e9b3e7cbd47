/*
 * At Start, spawns NumberOfDebris copies of the prefab, each with a random orbit, and parents them
 * under this object; the Debris components then move themselves.
 */
using UnityEngine;

public class DebrisManager : MonoBehaviour
{
    public Transform DebrisPrefab;
    public Vector3 Center = Vector3.zero;
    public int NumberOfDebris = 20;
    public Debris[] Debris;

    void Start()
    {
        Debris = new Debris[NumberOfDebris];
        for (int i = 0; i < NumberOfDebris; i++)
        {
            var debris = Instantiate(DebrisPrefab, Vector3.zero, Quaternion.identity) as Transform;
            var rotation = UnityEngine.Random.Range(0f, 360f);
            var distance = UnityEngine.Random.Range(95f, 135f);
            var height = UnityEngine.Random.Range(-25f, 5f);
            // At 0.1 to 0.4 degrees per second, one lap takes 900 to 3600 seconds.
            var speed = UnityEngine.Random.Range(0.1f, 0.4f);
            debris.GetComponent<Debris>().Initialize(Center, rotation, distance, height, speed);
            debris.transform.parent = this.transform;
            debris.name = "Debris_" + i;
        }
    }

    void Update()
    {
    }
}
