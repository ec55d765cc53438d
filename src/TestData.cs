/*
 * Holds six TextMesh references that TestNetwork fills with one profile's values.
 */
using UnityEngine;

public class TestData : MonoBehaviour 
{
	public TextMesh nameText;
	public TextMesh winText;
	public TextMesh loseText;
	public TextMesh eraserText;
	public TextMesh idText;
	public TextMesh passText;
}
