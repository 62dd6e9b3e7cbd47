/*
 * Draws the executing assembly's version as a gray label near the bottom-left on every GUI pass.
 */
using UnityEngine;
using System.Reflection;

public class ProjectVersionScript : MonoBehaviour
{

    private System.Version version;

    void OnGUI()
    {
        // Sits 60 pixels above the bottom edge, or above the device console plus 60 when the
        // console is enabled.
        int yPos = Screen.height - (DeviceConsole.Instance.IsEnabled ? (int)DeviceConsole.Instance.Height + 60 : 60);

        GUI.contentColor = Color.gray;
        GUI.Label(new Rect(10, yPos, 300, 50), Version.ToString());
        GUI.contentColor = Color.white;
    }

    public System.Version Version
    {
        get
        {
            if (version == null)
            {
                // Read once and cached.
                version = Assembly.GetExecutingAssembly().GetName().Version;
            }

            return version;
        }
    }
}
