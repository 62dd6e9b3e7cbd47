/*
 * Component that stores a GUID string and calls UpdateText once at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationId : MonoBehaviour {

	public string GUID = string.Empty;

    void Start() {
        UpdateText();
    }

	void Update () {
	}

	void UpdateText(){
	}
}
