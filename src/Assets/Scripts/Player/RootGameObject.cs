/*
 * Holds a Transform link; the player prefab sets it to the player's root.
 */
using UnityEngine;

public class RootGameObject : MonoBehaviour {
    public Transform rootGameObject;
}
