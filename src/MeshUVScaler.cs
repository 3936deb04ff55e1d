/*
 * On Awake, multiplies the mesh's UVs by the object's local scale divided by ten, swaps in a
 * rebuilt mesh, then removes itself.
 */
using UnityEngine;

public class MeshUVScaler : Script {
	public void Awake () {
		MeshFilter mf = GetComponent<MeshFilter>();
	    Mesh mesh = mf.mesh;
    	Vector2[] uvs = mesh.uv;


	    // The Vector3 scale becomes a Vector2 of x and y, so a scale of (20, 5, 1) gives a UV
	    // scale of (2, 0.5).
	    Vector2 scale = transform.localScale / 10;
		// loop through each and every vertex
	    for (int j = 0; j < mesh.vertexCount; j ++) {
	        // adjust the uv's by doing this...
	        uvs[j] = Vector2.Scale(uvs[j], scale);
	    }
	    Mesh mesh2 = new Mesh();
	    mesh2.vertices = mesh.vertices;
	    mesh2.normals = mesh.normals;
	    mesh2.tangents = mesh.tangents;
	    mesh2.uv = uvs;
	    mesh2.uv2 = mesh.uv2;
	    mesh2.colors = mesh.colors;
	    mesh2.triangles = mesh.triangles;
	    mf.mesh = mesh2;
	    Destroy(mesh);
	
		Destroy(this);
	}
}
