using UnityEngine;

/// <summary>
/// Shared contract for tutorial elements. Wait is documented as at least 1 second.
/// </summary>
public interface ITutorialElement
{
	/// <summary>
	/// Gets or sets the value indicating whether this <see cref="ITutorialElement"/> is enabled.
	/// </summary>
	bool IsEnabled { get; set; }
	
	/// <summary>
	/// Gets value indicating whether the element is running.
	/// </summary>
	bool IsRunning { get; }
	
	/// <summary>
	/// Gets or sets the wait time for an message box to stay visible. min 1 second allowed.
	/// </summary>
	float Wait { get; set; }
	
	/// <summary>
	/// Hides an element.
	/// </summary>
	bool Hide();
	
	/// <summary>
	/// Shows an element.
	/// </summary>
	void Show();
}
