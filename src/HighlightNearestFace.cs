/**
 *	\brief Is part of a colored mesh demo (http://wiki.procore3d.com/index.php?title=Color)
 *	and creates a mesh, then has a cube that travels along it's surface and checks the nearest Face to highlight.
 */
using UnityEngine;
using ProBuilder2.Common;

public class HighlightNearestFace : MonoBehaviour
{
	pb_Object target;
	pb_Face nearest;

	public float travel = 50f;
	public float speed = .2f;

	void Start()
	{
		// create a plane mesh for the cube to travel along
		target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
		// The half-travel offset lines the plane up with the cube's 0..travel range from Update.
		target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);
		target.ToMesh();
		target.Refresh();

		// position camera to get a view of the cube and plane mesh
		Transform cam = Camera.main.transform;
		cam.position = new Vector3(25f, 40f, 0f);
		cam.localRotation = Quaternion.Euler(new Vector3(65f, 0f, 0f));
	}

	/// <summary>
	/// Averages the face's distinct vertices in the mesh's local space. An empty index list divides
	/// by zero and gives NaN.
	/// </summary>
	Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] verts = pb.vertices;
		Vector3 center = Vector3.zero;

		foreach(int i in face.distinctIndices)
		{
			center.x += verts[i].x;
			center.y += verts[i].y;
			center.z += verts[i].z;
		}

		int len = face.distinctIndices.Length;

		center.x /= len;
		center.y /= len;
		center.z /= len;

		return center;
	}

	void Update()
	{
		float time = Time.time * speed;

		// Each axis uses its own noise input, with Z offset by 1, so X and Z drift independently
		// within roughly 0..travel.
		Vector3 pos = new Vector3( Mathf.PerlinNoise(time, time) * travel,
			2f,
			Mathf.PerlinNoise(time + 1f, time + 1f) * travel);

		transform.position = pos;

		if(target == null)
		{
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}

		// Face centers are in local space, so the cube position is converted before distances are
		// compared.
		Vector3 PositionWithPBTransform = target.transform.InverseTransformPoint(transform.position);

		// Restores last frame's highlight before a new face is picked.
		if(nearest != null)
			target.SetFaceColor(nearest, Color.white);

		int len = target.faces.Length;

		float nearestDist = Mathf.Infinity;
		// Seeded with the first face, so the plane must have at least one face.
		nearest = target.faces[0];

		for(int i = 0; i < len; i++)
		{
			float dist = Vector3.Distance(PositionWithPBTransform,
				FaceCenter(target, target.faces[i]));
			if( dist < nearestDist )
			{
				nearestDist = dist;
				nearest = target.faces[i];
			}
		}

		target.SetFaceColor(nearest, Color.blue);
		target.RefreshColors();
	}
}
