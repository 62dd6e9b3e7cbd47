/*
 * Unity component holding one constant app ID string; it defines no behaviour.
 */
using UnityEngine;

public class BasicUPlayConnection : MonoBehaviour 
{
	const string HDAppID = "YOUR_UPLAY_APP_ID";

	public BasicUPlayConnection()
	{
	}
}
