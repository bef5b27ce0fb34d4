// Stand-in for NGUI NGUITools: layer helpers, including the project's own SetChildLayerOnlyMeshRender.
using UnityEngine;

public static class NGUITools
{
	// Sets the layer of every child (recursively) of t.
	public static void SetChildLayer (Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			child.gameObject.layer = layer;
			SetChildLayer(child, layer);
		}
	}

	// Project addition: like SetChildLayer, but only children that have a MeshRenderer change layer.
	public static void SetChildLayerOnlyMeshRender (Transform t, int layer)
	{
		for (int i = 0; i < t.childCount; i++)
		{
			Transform child = t.GetChild(i);
			if (child.GetComponents<MeshRenderer>().Length > 0) child.gameObject.layer = layer;
			SetChildLayerOnlyMeshRender(child, layer);
		}
	}
}
