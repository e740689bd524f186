/*
 * At start, merges every mesh under this object into one mesh per material name. Source meshes are
 * grouped by the name of their renderer's shared material, and the source objects are destroyed.
 * Each group is then baked into a new child of a "Combine" object, with shadows, motion vectors
 * and probes turned off. Setting isCombine to false leaves the hierarchy untouched.
 */
using UnityEngine;
using System.Collections.Generic;
public class CombineMesh : MonoBehaviour
{
    public bool isCombine = true;
    void Start()
    {
        if(!isCombine){
			return;
		}
        MeshFilter[] meshFilters = gameObject.GetComponentsInChildren<MeshFilter>();
        Dictionary<string, Material> mats = new Dictionary<string, Material>();
        Dictionary<string, List<CombineInstance>> combinesDic = new Dictionary<string, List<CombineInstance>>();
        for (int i = 0; i < meshFilters.Length; i++)
        {
            CombineInstance combine = new CombineInstance();
            combine.mesh = meshFilters[i].mesh;
            // Vertices are baked in world space. The new children are created at the world origin,
            // and parenting keeps that world pose, so the merged mesh appears where the sources
            // were.
            combine.transform = meshFilters[i].transform.localToWorldMatrix;
            MeshRenderer mr = meshFilters[i].GetComponent<MeshRenderer>();
            Material mat = mr.sharedMaterial;
            // Sources without a material are skipped, and their objects are kept.
            if (mat == null)
            {
                Debug.Log("loss mat " + meshFilters[i].gameObject.name);
                continue;
            }
            // Groups are keyed by name, so two different materials with the same name are merged
            // and drawn with the first one found.
            if (!mats.ContainsKey(mat.name))
            {
                mats.Add(mat.name, mat);
            }
            if (combinesDic.ContainsKey(mat.name))
            {
                combinesDic[mat.name].Add(combine);
            }
            else
            {
                List<CombineInstance> combines = new List<CombineInstance>();
                combines.Add(combine);
                combinesDic[mat.name] = combines;
            }
            // Destroy runs at the end of the frame. A source on this object itself loses only its
            // mesh components, so this object and the Combine child stay.
            if (meshFilters[i].gameObject == gameObject)
            {
                Destroy(mr);
                Destroy(meshFilters[i]);
            }
            else
            {
                Destroy(meshFilters[i].gameObject);
            }
        }
        GameObject goParent = new GameObject("Combine");
        goParent.transform.parent = transform;
        foreach (KeyValuePair<string, Material> mat in mats)
        {
            GameObject go = new GameObject(mat.Key);
            go.transform.parent = goParent.transform;
            MeshFilter mf = go.AddComponent<MeshFilter>();
            mf.mesh = new Mesh();
            // mergeSubMeshes is true, so each group becomes a single submesh drawn with one
            // material.
            mf.mesh.CombineMeshes(combinesDic[mat.Key].ToArray(), true, true);
            MeshRenderer mr = go.AddComponent<MeshRenderer>();
            mr.sharedMaterial = mat.Value;
            mr.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            mr.receiveShadows = false;
            mr.motionVectorGenerationMode = MotionVectorGenerationMode.ForceNoMotion;
            mr.lightProbeUsage = UnityEngine.Rendering.LightProbeUsage.Off;
            mr.reflectionProbeUsage = UnityEngine.Rendering.ReflectionProbeUsage.Off;
        }
    }
}
