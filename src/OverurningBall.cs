/*
 * Moves a ball forward by speed units each physics step, pinned to z = 0. Each step a ray cast
 * ahead a step plus its radius looks for a hit; a Block is overturned, a player is killed, and any
 * hit spawns an explosion and destroys the ball.
 */
using UnityEngine;

[System.Serializable]
public class OverurningBall : MonoBehaviour {
	public float speed = 1.0f;
	public GameObject explosionFX;
	public Rigidbody rbd;
	
	public void Start () {
		rbd = GetComponent<Rigidbody>();
	}
	
	public void FixedUpdate () {
		rbd.position = new Vector3 (rbd.position.x, rbd.position.y, 
		0);
		RaycastHit hit = new RaycastHit();
		// A ray of speed plus the radius catches a contact before the next step could jump past
		// it.
		if ( Physics.Raycast(GetComponent<Rigidbody>().position, transform.forward, out hit, speed+((SphereCollider)transform.GetComponent(typeof(SphereCollider))).radius) )
		{
			if(hit.transform.tag == "Block" && hit.transform.GetComponent(typeof(Block))) {
				((Block)hit.transform.GetComponent(typeof(Block))).Overturn();
				Player player = Player.player;
				if(hit.transform.parent==player.MyRoom())
					player.PrepareOverturn();
			}
			
			if(hit.transform.tag == "Player") {
				Player.player.Die();
			}
			
			Instantiate(explosionFX, transform.position, transform.rotation);
			
            GameObject.Destroy(gameObject);
			Global.global.ApplyVolume();
		}
		rbd.position += transform.forward * speed;
	}
	
	public void Main(){}
}
