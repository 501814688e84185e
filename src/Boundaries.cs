using UnityEngine;

[System.Serializable]
public class Boundaries : MonoBehaviour {
	public GameObject go_next_fence_post;
	
	void Awake () {
		
		Destroy(gameObject.GetComponent(typeof(MeshRenderer)));
		
		// The last post in a chain has no next post and is only hidden.
		if (go_next_fence_post != null) 
		{
			GameObject NewObj;
			float length = 0.0f;
			float a;
			float b;
			// Vertical extents of this post and the next, from centre y and half the y scale.
			float z1 = transform.position.y - transform.localScale.y/2;
			float z2 = transform.position.y + transform.localScale.y/2;
			float x1 = go_next_fence_post.transform.position.y - go_next_fence_post.transform.localScale.y/2;
			float x2 = go_next_fence_post.transform.position.y + go_next_fence_post.transform.localScale.y/2;
			
			if (z1 >= x1) a = x1; else a = z1;            // find smallest starting position
			if (z2 >= x2) b = z2; else b = x2;            // find biggest ending position
			
			var A = new Vector3(transform.position.x, 0, transform.position.z);
			var B = new Vector3(go_next_fence_post.transform.position.x, 0, go_next_fence_post.transform.position.z);
			// Heights are flattened out, so posts at (0,0,0) and (3,5,4) give length 5.
			length = Vector3.Distance(A, B);
			
			// LookAt tilts when the posts differ in height; the steps below keep only the yaw.
			transform.LookAt(go_next_fence_post.transform);
			
			//Set X and Z axes to 0 so the barriers display correctly
			Quaternion rotation = transform.rotation;
			Vector3 euler = rotation.eulerAngles;
			euler.x = 0;
			rotation.eulerAngles = euler;
			transform.rotation = rotation;
			rotation = transform.rotation;
			euler = rotation.eulerAngles;
			euler.z = 0;
			rotation.eulerAngles = euler;
			transform.rotation = rotation;
			
			NewObj = GameObject.CreatePrimitive(PrimitiveType.Cube);
			NewObj.name = "wall_piece";
			
			NewObj.transform.position = transform.position;
			NewObj.transform.rotation = transform.rotation;
			
			NewObj.transform.localScale = new Vector3(0.1f, NewObj.transform.localScale.y, NewObj.transform.localScale.z);
			// Height spans both posts, so spans 0 to 2 and 1 to 3 give 3. Local z now faces the
			// next post and takes the length.
			NewObj.transform.localScale = new Vector3(NewObj.transform.localScale.x, Mathf.Abs(b-a), NewObj.transform.localScale.z);
			NewObj.transform.localScale = new Vector3(NewObj.transform.localScale.x, NewObj.transform.localScale.y, length);
			NewObj.transform.position = new Vector3((transform.position.x + go_next_fence_post.transform.position.x)/2, NewObj.transform.position.y, NewObj.transform.position.z);
			NewObj.transform.position = new Vector3(NewObj.transform.position.x, (transform.position.y + go_next_fence_post.transform.position.y)/2, NewObj.transform.position.z);
			NewObj.transform.position = new Vector3(NewObj.transform.position.x, NewObj.transform.position.y, (transform.position.z + go_next_fence_post.transform.position.z)/2);
			
			
			Destroy(NewObj.gameObject.GetComponent(typeof(MeshRenderer)));
			
			NewObj.layer =  LayerMask.NameToLayer ("PlayerBarrier"); 
			gameObject.layer = LayerMask.NameToLayer ("PlayerBarrier");
			
			//Adjust scale of Colliders to stop players slipping through
			transform.localScale = new Vector3(0.2f, transform.localScale.y, transform.localScale.z);
			transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0.2f);

		}
	}			
}
