/*
 * Holds a tile's numbers and size, and in Start loads its texture from Resources by spriteName and
 * sizes it square. SetPivot moves the pivot to a point and places the tile relative to it.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
	public int tileNumber;
	public int tileStartNumber;
	public int tileIndex;
	public int size;
	public string spriteName;
	public int tileNumberKind = 2;

	public UITexture sprite;
	public UITexture line;
	public int currAngle;
	public Transform pivot;

	void Awake ()
	{
		tileNumber = 0;
	}
	
	// Use this for initialization
	void Start ()
	{
		sprite = gameObject.GetComponent<UITexture> ();
		sprite.mainTexture = Resources.Load ("Textures/" + spriteName) as Texture2D;
		sprite.width = size;
		sprite.height = size;
	}

	public void SetPivot (Vector3 pos)
	{
		pivot.localPosition = pos;
		pivot.localRotation = transform.localRotation;
		Vector3 d = transform.localPosition - pos;
		// The rotation is handed to the pivot and cleared on the tile, and the offset from pos is
		// rotated back by it. With no rotation, the new position is the old position minus pos.
		transform.localPosition = Quaternion.Inverse (transform.localRotation) * d;
		transform.localRotation = Quaternion.identity;
	}

	void OnDestroy ()
	{
		// Asks Unity to unload assets no longer referenced, each time any tile is destroyed.
		Resources.UnloadUnusedAssets ();
	}
}
