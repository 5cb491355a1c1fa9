// Stand-in for 2D Toolkit (tk2dCamera, tk2dUICamera): the camera's zoom and the UI camera's raycast layer mask are held; nothing is drawn.
using UnityEngine;

public class tk2dCamera : MonoBehaviour
{
	public float ZoomFactor = 1f;
}

/// <summary>Marks a camera whose touches reach tk2dUIItems on the layers of raycastLayerMask.</summary>
public class tk2dUICamera : MonoBehaviour
{
	public LayerMask raycastLayerMask = -1;

	public void AssignRaycastLayerMask(LayerMask mask)
	{
		raycastLayerMask = mask;
	}
}
