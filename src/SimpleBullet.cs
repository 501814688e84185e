using UnityEngine;

/// <summary>
/// This are the basic script for bullets. It handles movement and destroys the object when lifetime.
/// </summary>

public partial class SimpleBullet : MonoBehaviour
{
	
	float aliveTime;
	public float speed = 10;			// Speed of the bullet.
	public float lifeTime = 0.5f;		// Destroy the bullet after this time. Usefull if fired to sky.
	public float dist = 10000;
	public bool getLongerOverTime = true;
	public bool usePoolingSystem;
	private Transform tr;
	public Color uniqueColour;
	private bool reset;
	private Vector3 startUpScale;
	
	public virtual void Awake()
	{
		startUpScale = transform.localScale;
	}

	// Puts back the scale the bullet was created with, so a reused bullet starts short again.
	public virtual void Reset()
	{
		transform.localScale = startUpScale;
	}

	public virtual void OnEnable()
	{
		tr = transform;	
		// aliveTime is reset on every enable, so a pooled bullet that is reused gets a fresh
		// lifetime.
		aliveTime = 0;
	}
	
	// Attribute calculation is very simple addition and time based.
	public virtual void FixedUpdate()
	{
		// Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
		aliveTime += Time.deltaTime;
		
		// Move bullet foward to wanted direction.
		tr.position = tr.position + tr.forward * speed * Time.deltaTime;
		
		dist -= (speed * Time.deltaTime);
		
		// Whichever limit comes first ends the bullet: lifeTime seconds or dist units travelled.
		if(aliveTime > lifeTime || dist < 0){
			if(usePoolingSystem == true)
			{
				reset = true;
				Reset ();
			ObjectPoolManager.DestroyPooled(gameObject);
			}
			else
			Destroy(gameObject);
		}
		
		// Stretches along Z by 0.1 × speed per second, so at speed 10 it grows one unit each
		// second.
		if (getLongerOverTime == true)
		transform.localScale = transform.localScale + new Vector3(0,0,0.1f) * Time.deltaTime	* speed; 	
	}
}
