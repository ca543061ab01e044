/*
 * Editor context-menu action that reverses the mesh's index array, flipping each triangle's
 * winding, then replaces the MeshCollider so it is rebuilt from the flipped mesh.
 */
using System.Linq;
using UnityEngine;

public class ColliderInverser : MonoBehaviour
{
	[ContextMenu("Inverse Collider")]
	void InverseCollider()
	{
		Mesh m = GetComponent<MeshFilter>().mesh;
		m.triangles = m.triangles.Reverse().ToArray();
		
		DestroyImmediate(GetComponent<MeshCollider>());
		gameObject.AddComponent<MeshCollider>();
	}
}
