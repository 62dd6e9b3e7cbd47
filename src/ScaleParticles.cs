/*
 * Scales every child particle system by how much the screen resolution exceeds the reference
 * resolution of a ScaleWithScreenSize canvas scaler. Awake records the base sizes in a flat list,
 * Start works out the factor, and UpdateScale multiplies the recorded sizes back into the systems.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

public class ScaleParticles : MonoBehaviour
{
    private float scale;
    /// <summary>
    /// For each system: startSize, then lengthScale and velocityScale if it has a renderer.
    /// UpdateScale reads them back in that order, so the set of children must not change in
    /// between.
    /// </summary>
    private List<float> initialSizes = new List<float>();

    private void Awake()
    {
        ParticleSystem[] systems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (var system in systems)
        {
            this.initialSizes.Add(system.startSize);
            var renderer = system.GetComponent<ParticleSystemRenderer>();

            if (renderer)
            {
                this.initialSizes.Add(renderer.lengthScale);
                this.initialSizes.Add(renderer.velocityScale);
            }
        }
    }

    public void Start()
    {
        var canvasScalers = FindObjectsOfType<CanvasScaler>();
        var scaler = canvasScalers.FirstOrDefault(p => p.uiScaleMode == CanvasScaler.ScaleMode.ScaleWithScreenSize);

        // Takes the larger of the two ratios, e.g. 2560 × 1440 against a 1280 × 720 reference
        // gives 2; it uses the monitor's resolution, not the window's.
        this.scale = Mathf.Max(Screen.currentResolution.width / scaler.referenceResolution.x, Screen.currentResolution.height / scaler.referenceResolution.y);
    }

    private void UpdateScale()
    {
        int count = 0;
        ParticleSystem[] systems = this.gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem system in systems)
        {
            system.startSize = this.initialSizes[count++] * this.scale;
            var renderer = system.GetComponent<ParticleSystemRenderer>();

            if (renderer)
            {
                renderer.lengthScale = this.initialSizes[count++] * this.scale;
                renderer.velocityScale = this.initialSizes[count++] * this.scale;
            }
        }
    }
}
