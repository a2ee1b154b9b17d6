/*
 * Holds one Material reference that can be set in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class OldMaterial : MonoBehaviour
{

public Material mat;
}
