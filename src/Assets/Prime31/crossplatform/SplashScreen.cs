/*
 * Caps the frame rate at 60 and large screens at 1280x720. After five seconds it hides this splash
 * and shows PlayBtn's first menu screen.
 */
using UnityEngine;
using System.Collections;

public class SplashScreen : MonoBehaviour {


    PlayBtn menuLogic;
    GameObject mainTexture;

    public UILabel screenRes;

    void Awake()
    {
  
        Application.targetFrameRate = 60;
        // Only width is checked, so 1920x1080 becomes 1280x720 while a screen 1280 wide keeps its
        // size.
        if (Screen.currentResolution.width > 1280)
        {
            Screen.SetResolution(1280, 720, true);
        }
        menuLogic = GameObject.Find("MenuLogic").GetComponent<PlayBtn>();
        
    }
	// Use this for initialization
	void Start ()
    {
        
        StartCoroutine(DelayScreenHide(5.0f));
	}

    IEnumerator DelayScreenHide(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        gameObject.SetActive(false);
        menuLogic.menuScreens[0].SetActive(true);
    }
}
