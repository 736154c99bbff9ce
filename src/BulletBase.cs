/*
 * Moves the bullet each frame along a direction fixed at Start, at the speed from its BulletCtl,
 * and destroys it once BulletCtl's deleteTime countdown drops below zero; trigger and collision
 * hits both pass the other object's tag to an empty CollisionEnter.
 */
using UnityEngine;

public abstract class BulletBase : MonoBehaviour {
	protected BulletCtl bulletCtl;
	protected Vector3 direction;

	protected void Start () 
	{
		this.bulletCtl = this.gameObject.GetComponent<BulletCtl> ();
		// Read only once, so later turns of the airplane do not change this bullet's path.
		this.direction = TagMgr.AirplaneMgr.transform.forward;
	}
	
	// Update is called once per frame
	protected void Update () 
	{
		this.transform.Translate( this.direction * this.bulletCtl.speed * Time.deltaTime);
		// deleteTime is the remaining lifetime in seconds; for example, 2.0 at 60 frames per
		// second lasts about 120 frames.
		this.bulletCtl.deleteTime -= Time.deltaTime;

		if( this.bulletCtl.deleteTime < 0.0f)
		{
			Destroy( this.gameObject );
		}
	}

	protected void CollisionEnter( string name)
	{
	}

	protected void OnTriggerEnter(Collider other)
	{
		this.CollisionEnter(other.transform.tag);
	}

	protected void OnCollisionEnter(Collision other)
	{
		this.CollisionEnter(other.transform.tag);
	}
}
