/*
 * Holds a copy of a transform's local position and rotation, serializable by Unity.
 */
using UnityEngine;

[System.Serializable]
public class SpriteNodeKey
{
	public Vector3 pos;
	public Quaternion rot;

	public SpriteNodeKey()
	{

	}

	public SpriteNodeKey(Transform node)
	{
		pos = node.localPosition;
		rot = node.localRotation;
	}
}
