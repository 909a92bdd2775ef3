using UnityEngine;

//locator shown on the controlled player
public class LocatorHUD : MonoBehaviour {
}
