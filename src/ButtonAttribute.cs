using UnityEngine;

/// <summary>
/// Inspector button that calls the named method (SaveManager).
/// </summary>
public class ButtonAttribute : PropertyAttribute
{
	public readonly string Method;
	public readonly string Label;

	public ButtonAttribute(string method, string label)
	{
		Method = method;
		Label = label;
	}
}
