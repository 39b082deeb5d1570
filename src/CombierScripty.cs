/*
 * Merges every mesh under this object into one new mesh on its own filter at start. Each part's
 * localToWorldMatrix is baked into the combined copy, and the part's own renderer is hidden.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombierScripty : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // cache meshfilters
        MeshFilter[] meshFilters = this.GetComponentsInChildren<MeshFilter>();

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        // combine
        int i = 0;
        while (i < meshFilters.Length)
        {
			
			combine[i].mesh=meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			
			// GetComponentsInChildren includes this object's own filter, so its renderer is
			// switched off here too; that is why it is switched back on at the end.
			meshFilters[i].gameObject.renderer.enabled = false;
			
			i++;
			

        }
		
		
		



	
		MeshFilter filter = this.GetComponent<MeshFilter>();
		filter.mesh = new Mesh();
		filter.mesh.CombineMeshes(combine);

        filter.mesh.Optimize();


        // finish
        renderer.enabled = true;
       }


}
