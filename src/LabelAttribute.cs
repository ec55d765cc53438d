/*
 * Marks a serialized field with the labels passed to the attribute.
 */
using UnityEngine;

public class LabelAttribute : PropertyAttribute
{
	public readonly object[] Label;
	
	public LabelAttribute(params object[] Label)
	{
		this.Label = Label;
	}
}
