using System;

/// <summary>
/// This attribute can be applied to int properties
/// to expose them through the level settings menu.
/// </summary>
public class ExposeAttribute : Attribute
{
	/// <summary>
	/// An empty name is the default when no label is given.
	/// </summary>
	public ExposeAttribute(string name = "")
	{
		Name = name;
	}

	public string Name { get; private set; }
}
