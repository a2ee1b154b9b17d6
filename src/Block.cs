using UnityEngine;

[System.Serializable]
public class Block : MonoBehaviour {
	/// <summary>
	/// Turns the block over: 180 degrees about z.
	/// </summary>
	public virtual void Overturn () {
		transform.Rotate(0, 0, 180);
	}
}
