/*
 * On every application pause and resume, writes each skinned mesh's vertices, colors and UVs back
 * onto its shared mesh.
 */
using UnityEngine;

public class bugFix : MonoBehaviour
{
		void OnApplicationPause(bool paused)
		{
			// FindObjectsOfType returns only active objects, so inactive renderers are skipped.
			foreach (SkinnedMeshRenderer smr in FindObjectsOfType(typeof(SkinnedMeshRenderer)))
			{
				smr.sharedMesh.vertices = smr.sharedMesh.vertices;
				smr.sharedMesh.colors = smr.sharedMesh.colors;
				smr.sharedMesh.colors32 = smr.sharedMesh.colors32;
				smr.sharedMesh.uv = smr.sharedMesh.uv;
			}
		}
}
