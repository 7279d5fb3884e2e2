/*
 * Opens the inspector-set URL string with Application.OpenURL when MoveURL is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour {

	public string URL;
	
	public void MoveURL()
	{
	Application.OpenURL(URL);
	}
}
