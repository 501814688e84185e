/*
 * Turns a chain of fence posts into invisible walls on the PlayerBarrier layer. In Awake each post
 * removes its own mesh renderer. When a next post is set, it builds a thin cube spanning the gap
 * between the two posts, tall enough to cover both, then narrows its own footprint.
 */
using UnityEngine;

[System.Serializable]
public class Boundaries : MonoBehaviour {
	public GameObject go_next_fence_post;
	
	void Awake () {
		
		Destroy(gameObject.GetComponent(typeof(MeshRenderer)));
		
		if (go_next_fence_post != null) 
		{
			GameObject wallPiece;
			float length = 0.0f;
			float bottom;
			float top;
			// Each extent is the centre plus or minus half the y scale; for example y = 1 with
			// scale 2 spans 0 to 2. With a next post spanning 1 to 3, the wall height becomes 3.
			float postBottom = transform.position.y - transform.localScale.y/2;
			float postTop = transform.position.y + transform.localScale.y/2;
			float nextBottom = go_next_fence_post.transform.position.y - go_next_fence_post.transform.localScale.y/2;
			float nextTop = go_next_fence_post.transform.position.y + go_next_fence_post.transform.localScale.y/2;
			
			if (postBottom >= nextBottom) bottom = nextBottom; else bottom = postBottom;            // find smallest starting position
			if (postTop >= nextTop) top = postTop; else top = nextTop;            // find biggest ending position
			
			// Distance is taken with y flattened, so uneven post heights do not lengthen the wall;
			// posts at x,z (0,0) and (3,4) give length 5.
			var A = new Vector3(transform.position.x, 0, transform.position.z);
			var B = new Vector3(go_next_fence_post.transform.position.x, 0, go_next_fence_post.transform.position.z);
			length = Vector3.Distance(A, B);
			
			transform.LookAt(go_next_fence_post.transform);
			
			//Set X and Z axes to 0 so the barriers display correctly
			Quaternion rotation = transform.rotation;
			// Zeroing pitch and then roll leaves only yaw, so the wall stays upright even when the
			// next post sits higher or lower.
			Vector3 euler = rotation.eulerAngles;
			euler.x = 0;
			rotation.eulerAngles = euler;
			transform.rotation = rotation;
			rotation = transform.rotation;
			euler = rotation.eulerAngles;
			euler.z = 0;
			rotation.eulerAngles = euler;
			transform.rotation = rotation;
			
			wallPiece = GameObject.CreatePrimitive(PrimitiveType.Cube);
			wallPiece.name = "wall_piece";
			
			wallPiece.transform.position = transform.position;
			wallPiece.transform.rotation = transform.rotation;
			
			// A default cube is one unit on each side, so these scales set the world size
			// directly: 0.1 thick, the combined height, and the horizontal length along the facing
			// direction.
			wallPiece.transform.localScale = new Vector3(0.1f, wallPiece.transform.localScale.y, wallPiece.transform.localScale.z);
			wallPiece.transform.localScale = new Vector3(wallPiece.transform.localScale.x, Mathf.Abs(top-bottom), wallPiece.transform.localScale.z);
			wallPiece.transform.localScale = new Vector3(wallPiece.transform.localScale.x, wallPiece.transform.localScale.y, length);
			// Centres the wall at the midpoint of the two posts, e.g. x,z (1.5, 2) for the posts
			// above.
			wallPiece.transform.position = new Vector3((transform.position.x + go_next_fence_post.transform.position.x)/2, wallPiece.transform.position.y, wallPiece.transform.position.z);
			wallPiece.transform.position = new Vector3(wallPiece.transform.position.x, (transform.position.y + go_next_fence_post.transform.position.y)/2, wallPiece.transform.position.z);
			wallPiece.transform.position = new Vector3(wallPiece.transform.position.x, wallPiece.transform.position.y, (transform.position.z + go_next_fence_post.transform.position.z)/2);
			
			
			// Removing the renderer makes the wall invisible while its collider stays.
			Destroy(wallPiece.gameObject.GetComponent(typeof(MeshRenderer)));
			
			wallPiece.layer =  LayerMask.NameToLayer ("PlayerBarrier"); 
			gameObject.layer = LayerMask.NameToLayer ("PlayerBarrier");
			
			//Adjust scale of Colliders to stop players slipping through
			transform.localScale = new Vector3(0.2f, transform.localScale.y, transform.localScale.z);
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0.2f);

		}
	}			
}
