/*
 * A ray segment that shows a glowing wall and turns on its collider only while triggered; roomLink
 * fits the wall to the collider's transform, and the gizmo links the node to its end node.
 */
using UnityEngine;
using System;

public class GE_RayNode : GE_BaseLevelObject
{

	public GameObject endNode;

	public GameObject rayCollider;
	public GameObject glowWall;

	public override void roomLink()
	{
		base.roomLink();
		
		Debug.Log("ray node room link");

		// Both objects must be set; otherwise the wall keeps its own placement.
		if (rayCollider != null && glowWall != null)
		{
			glowWall.transform.position = rayCollider.transform.position;
			glowWall.transform.rotation = rayCollider.transform.rotation;
			glowWall.transform.localScale = rayCollider.transform.localScale;
		}
	}
	
	public override void Update()
	{
		base.Update();

		if(_isTriggered)
		{
			Debug.Log("ray node is triggered");
			// Flickers each frame: colorRef plus up to a quarter of white, scaled by a random
			// factor up to 0.5.
			MGMeshUtil.setMeshColor(glowWall, (colorRef + Color.white * UnityEngine.Random.value * 0.25f) * UnityEngine.Random.value * 0.5f, false, false);
			rayCollider.SetActive(true);
			glowWall.SetActive(true);
		}else{
			// Untriggered, both the collider and the wall are off.
			rayCollider.SetActive(false);
			glowWall.SetActive(false);
		}
	}
	void OnDrawGizmos()
	{
		Gizmos.color = colorRef;
		Gizmos.DrawCube(this.transform.position, new Vector3(0.25f,0.25f,0.25f));
		if (endNode != null)
		{
			Gizmos.DrawRay(this.transform.position, endNode.transform.position - this.transform.position);
		}
	}
	
}
