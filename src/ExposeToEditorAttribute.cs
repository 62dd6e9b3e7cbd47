/*
 * Defines an attribute carrying an optional display name and description, both defaulting to empty
 * strings.
 */
using System;

public class ExposeToEditorAttribute : System.Attribute
{
	public string Name { get; private set; }
	public string Description { get; private set; }

	public ExposeToEditorAttribute(string name = "", string description = "")
	{
		Name = name;
		Description = description;
	}
}
