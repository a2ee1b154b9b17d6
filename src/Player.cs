using UnityEngine;

[System.Serializable]
public class Player : MonoBehaviour {
	public static Player player;

	public virtual void Awake () {
		player = this;
	}

	//the room the player stands in
	public virtual Transform MyRoom () {
		return transform.parent;
	}

	/// <summary>
	/// A block of the player's room turns over, and the player turns over with its room.
	/// </summary>
	public virtual void PrepareOverturn () {
		transform.Rotate(0, 0, 180);
	}

	/// <summary>
	/// Restarts the level.
	/// </summary>
	public virtual void Die () {
		Application.LoadLevel(Application.loadedLevel);
	}
}
