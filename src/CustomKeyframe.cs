/*
 * A serializable mirror of a Unity Keyframe's time, value and two tangents, with a parameterless
 * constructor. ToKeyframe builds a Unity Keyframe again from the four fields.
 */
using UnityEngine;

[System.Serializable]
public class CustomKeyframe
{
    public float inTangent;
    public float outTangent;
    public float value;
    public float time;

    public CustomKeyframe()
    {
        
    }

    public CustomKeyframe(UnityEngine.Keyframe key)
    {
        inTangent = key.inTangent;
        outTangent = key.outTangent;
        value = key.value;
        time = key.time;
    }

    public UnityEngine.Keyframe ToKeyframe()
    {
        return new Keyframe(time, value, inTangent, outTangent);
    }
}
