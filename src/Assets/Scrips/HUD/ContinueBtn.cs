using UnityEngine;
using UnityEngine.SceneManagement;

public class ContinueBtn : MonoBehaviour {
	public void OnClick()
	{
		//loads the main menu scene
		SceneManager.LoadScene("Main Menu");
	}
}
