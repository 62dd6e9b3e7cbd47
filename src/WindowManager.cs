/*
 * Keeps a stack of open windows created from prefabs, plus a shared dimmed background. ShowWindow
 * finds the first prefab of the requested type, minimizes the current top window, and instantiates
 * the new one under WindowContainer. It then pushes and shows the new window and fades
 * WindowBackground to 0.8 alpha. HideActiveWindow pops the top window, then either restores the
 * one below or fades the background out. The hidden window is destroyed through OnHideEvent once
 * its hide animation ends. Escape goes to the top window's OnBackButtonPressed only when that
 * window is not showing or closing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class WindowManager : MonoBehaviour
{
    const float backgroundFadeTime = 0.3f;

    public List<Window> WindowPrefabs;
    public Image Background;

	Image BackgroundInstance;
	CanvasGroup BackgroundGroup;

	List<Window> activeWindows;

	bool backgroundActive;

	public static WindowManager Instance { get; private set; }

    public WindowManager()
    {
    }

    public void Start()
    {
		// Instance is assigned in Start, so any access before this manager's Start has run sees
		// null.
		Instance = this;

        activeWindows = new List<Window>();
		backgroundActive = false;
    }

    public void Update()
    {
		if(ActiveWindow != null && Input.GetKeyDown(KeyCode.Escape) && !ActiveWindow.IsClosing && !ActiveWindow.IsShowing)
		{
			ActiveWindow.OnBackButtonPressed();
		}
    }

    public T ShowWindow<T>() where T : Window
    {
        if (SceneTransition.Instance.IsFadingOut)
            return null;

        // The first prefab assignable to T wins, so a derived-type prefab listed ahead of its base
        // also answers ShowWindow of the base type.
        foreach (Window window in WindowPrefabs)
        {
            if (window is T)
                return CreateWindow(window) as T;
        }

        Debug.LogWarning(typeof(T) + " not found in window manager.");
        return null;
    }

	private Window CreateWindow(Window window)
    {
		// The current top is minimized before the new window is pushed, once its prefab is found.
		MinimizeActiveWindow();

		GameObject background = GameObject.Find("WindowBackground");
		BackgroundInstance = background.GetComponent<Image>();
		BackgroundGroup = background.GetComponent<CanvasGroup>();

		Transform container = GameObject.Find("WindowContainer").transform;
		GameObject windowGO = Instantiate(window.gameObject) as GameObject;

		activeWindows.Add(windowGO.GetComponent<Window>());

		ActiveWindow.transform.SetParent(container, false);

		// Lets HideComplete destroy this window after its hide tween; HideComplete also removes
		// the subscription.
		ActiveWindow.OnHideEvent += HideComplete;
		ActiveWindow.Show();

		iTween.Stop(gameObject);
		iTween.ValueTo(gameObject, iTween.Hash("from", BackgroundGroup.alpha, "to", 0.8f, "time", backgroundFadeTime, "easeType", iTween.EaseType.linear, "onupdate", "UpdateBackgroundOpacity"));
		
		return ActiveWindow;
    }

    private void MinimizeActiveWindow()
    {
		if(HasActiveWindow)
			ActiveWindow.Minimize();
    }

    /// <summary>
    /// Needs an open window. Each entry is a separate instance, so Remove drops exactly the top
    /// one.
    /// </summary>
    public void HideActiveWindow()
    {
		ActiveWindow.Hide();

		activeWindows.Remove(ActiveWindow);

		if(HasActiveWindow)
		{
			ActiveWindow.Maximize();
		}
		else
		{
			iTween.Stop(gameObject);
			iTween.ValueTo(gameObject, iTween.Hash("from", BackgroundGroup.alpha, "to", 0f, "time", backgroundFadeTime, "easeType", iTween.EaseType.linear, "onupdate", "UpdateBackgroundOpacity"));
		}
    }
    
	void HideComplete (Window window)
	{
		window.OnHideEvent -= HideComplete;
		Destroy(window.gameObject);
	}

	void UpdateBackgroundOpacity(float value)
	{
		BackgroundGroup.alpha = value;
		// The background blocks input whenever its alpha is above zero, including partway through
		// a fade.
		BackgroundGroup.blocksRaycasts = value == 0f ? false : true;
		BackgroundGroup.interactable = value == 0f ? false : true;

		backgroundActive = value == 0f ? false : true;
	}



	/// <summary>
	/// True while the background is still visible or any window is open.
	/// </summary>
	public bool BlocksRaycast
	{
		get
		{
			return backgroundActive || HasActiveWindow; 
		}
	}

	public bool HasActiveWindow
	{
		get
		{
			return ActiveWindow != null; 
		}
	}

	public Window ActiveWindow
	{
		get
		{
			if(activeWindows.Count == 0)
				return null;

			return activeWindows.Last();
		}
	}
}
