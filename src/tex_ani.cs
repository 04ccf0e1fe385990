/*
 * Plays a sprite-sheet animation by stepping the texture offset across a grid of tiles, while
 * LateUpdate turns parent_org to face the camera. OnEnable restarts the clip and picks a random
 * size and mirroring. After the last tile, a type 1 object is destroyed; any other type has its
 * parent deactivated.
 */
using UnityEngine;
using System;
public class tex_ani : MonoBehaviour {

public int type = 0;
public GameObject parent_org;

public int  		uvAnimationTileX;
public int  		uvAnimationTileY;
public int  		framesPerSecond;
public int index = 0;
public float bomb_time = 0;
public bool paodan_bomb = false;

public void OnEnable () 
{
	bomb_time = 0;
	index = 0;

	if(paodan_bomb == false)
	{
		// The integer Range excludes its maximum, so the width is 5 to 8, and the height is then
		// set equal to it.
		var size = UnityEngine.Random.Range(5,9);
			var temp_scale = parent_org.transform.localScale;
			temp_scale.x = size;
			parent_org.transform.localScale = temp_scale;

			var temp_scale2 = parent_org.transform.localScale;
			temp_scale2.y = temp_scale2.x;
			parent_org.transform.localScale = temp_scale2;
		}

		if(UnityEngine.Random.value > 0.5f)
		{
			var temp_angles = this.transform.localEulerAngles;
			temp_angles.y = 180;
			this.transform.localEulerAngles = temp_angles;
		}
		
		else 
		{
			var temp_angles2 = this.transform.localEulerAngles;
			temp_angles2.y = 0;
			this.transform.localEulerAngles = temp_angles2;
		}

}
public void Update () {
	bomb_time += Time.deltaTime;
	// The frame follows elapsed time, not the update count. For example, with 4x4 tiles at 16 fps,
	// 0.4 s gives index 6, which is column 2 and row 1, so the offset is (0.5, 0.5), since rows
	// count down from the top.
	index = (int)(bomb_time * framesPerSecond);
Vector2 size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
	var uIndex = index % uvAnimationTileX;
	var vIndex = index / uvAnimationTileX;
	// split into horizontal and vertical index
	Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
	//  make offset
	this.renderer.material.SetTextureOffset ("_MainTex", offset);
	this.renderer.material.SetTextureScale ("_MainTex", size);

	if(index >= uvAnimationTileX * uvAnimationTileY)
		{
			if(type == 1)
			{		
					Destroy(gameObject.renderer.material);
					if(this.transform.parent.parent)
						Destroy(this.transform.parent.parent.gameObject);
					else
						Destroy(this.transform.parent.gameObject);
			}
			else
				this.transform.parent.gameObject.SetActiveRecursively(false);
		}
	
}

public void LateUpdate () 
{
	
		parent_org.transform.forward = -Camera.main.transform.forward;

		// Zeroing y keeps the sprite upright, turning only about the vertical axis, and pins it to
		// y = 0.
		if(paodan_bomb == false)
		{
			var temp_forward = parent_org.transform.forward;
			temp_forward.y = 0;
			parent_org.transform.forward = temp_forward;

			var temp_pos = parent_org.transform.position;
			temp_pos.y = 0;
			parent_org.transform.position = temp_pos;
		}
}

}
