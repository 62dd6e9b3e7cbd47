/*
 * Shows the logged-in player's name and a logout button, kept in step through the login handler's
 * user data and logout events. These are subscribed in Awake and removed in OnDestroy. If a
 * session already exists at Awake, it requests the profile so OnLogin runs. Logging out hides the
 * button and restores a fixed default name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ProfileUI : MonoBehaviour
{
    public Text PlayerName;
    public Button LogoutButton;
    public Image AvatarImage;

    public void Awake()
    {
        LogoutButton.gameObject.SetActive(false);
        PlaygroundHandler.Instance.EventHandler.OnUserDataReceived += OnLogin;
        PlaygroundHandler.Instance.EventHandler.OnLogout += OnLogout;
        if (PlaygroundHandler.Instance.LoggedIn) PlaygroundHandler.Instance.GetUserProfile();
    }

    public void OnDestroy()
    {
        PlaygroundHandler.Instance.EventHandler.OnUserDataReceived -= OnLogin;
        PlaygroundHandler.Instance.EventHandler.OnLogout -= OnLogout;
    }

    public void OnLogin(Playground.UplayProfile profile)
    {
        LogoutButton.gameObject.SetActive(true);
        PlayerName.text = profile.usProfile.nameOnPlatform;
        string url = profile.avatarUrl;
        Debug.Log("user url: " + url);
    }

    private IEnumerator LoadImage(string url)
    {
        WWW www = new WWW(url);

        yield return www;

        // The sprite covers the whole downloaded texture with a centred pivot, and the white
        // colour shows it untinted.
        AvatarImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));
        AvatarImage.color = Color.white;
    }
    public void OnLogout()
    {
        LogoutButton.gameObject.SetActive(false);
        PlayerName.text = "Annodroid";
    }
}
