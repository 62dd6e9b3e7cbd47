/*
 * Keeps one piece of debris orbiting the world's vertical axis. Initialize stores the orbit and
 * gives the piece a random tilt and size, and Update turns the angle into a position each frame.
 */
using UnityEngine;

public class Debris : MonoBehaviour
{
    public Vector3 Center { get; set; }
    public float Rotation { get; set; }
    public float Distance { get; set; }
    public float Height { get; set; }
    public float Speed { get; set; }

    void Start()
    {
    }

    public void Initialize(Vector3 center, float rotation, float distance, float height, float speed)
    {
        Center = center;
        Rotation = rotation;
        Distance = distance;
        Height = height;
        Speed = speed;

        transform.rotation = UnityEngine.Random.rotation;
        float r = UnityEngine.Random.Range(1.0f, 6.0f);
        transform.localScale = new Vector3(r, r, r);
    }

    void Update()
    {
        Rotation += Speed * Time.deltaTime;
        // Rotation is in degrees, because AngleAxis takes degrees, so Speed is in degrees per
        // second.
        transform.position = Quaternion.AngleAxis(Rotation, Vector3.up) * Vector3.forward * Distance + Vector3.up * Height;
    }
}
