/*
 * On Awake, copies this object's sprite into repeated child tiles stepped along negative x, hides
 * the original renderer, then turns the object 90 degrees about y.
 */
using UnityEngine;

public class CrowdRepeater : MonoBehaviour {

    public SpriteRenderer sprite;
	// Use this for initialization
	void Awake ()
    {
        sprite = GetComponent<SpriteRenderer>();
        // World-space bounds divided by local scale give the sprite's size before this object's
        // scale, which sets the tile spacing.
        Vector2 spriteSize = new Vector2(sprite.bounds.size.x / transform.localScale.x, sprite.bounds.size.y / transform.localScale.y);
        Debug.Log(sprite.bounds.size.x.ToString()+"test"+ sprite.bounds.size.y.ToString());
        
        GameObject testObject = new GameObject();
        SpriteRenderer testSprite = testObject.AddComponent<SpriteRenderer>();
        testObject.transform.position = transform.position;
        testSprite.sprite = sprite.sprite;

        // A world height of 4.4 rounds to 4, so clones sit at i = 1, 2 and 3, and the template at
        // offset 0 makes four tiles. Each step is the unscaled height, applied along x.
        for (int i = 1; i<Mathf.Round(sprite.bounds.size.y); i++)
        {
            GameObject newSpriteTile = Instantiate(testObject);
            newSpriteTile.transform.position = transform.position -new  Vector3(spriteSize.y,0,0) * i;
            newSpriteTile.transform.parent = transform;
        }

        testObject.transform.parent = transform;
        sprite.enabled = false;
        transform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        
    }

}
