/*
 * Builds a skinned two-bone quad at runtime, plus a legacy clip that bends it. Start adds
 * Animation and SkinnedMeshRenderer and creates a 2-by-5 quad. The bottom two vertices follow a
 * child bone "Lower" and the top two follow a child bone "Upper". Start stores each bone's bind
 * pose, then plays a curve that pushes Lower along local z and back.
 */
using UnityEngine;

public class BindPoseExample : MonoBehaviour {

	void Start () {
		gameObject.AddComponent<Animation>();
		gameObject.AddComponent<SkinnedMeshRenderer>();

		var smr = GetComponent<SkinnedMeshRenderer>();
		var animation = GetComponent<Animation>();
		var mesh = new Mesh();

		mesh.vertices = new[] {
			new Vector3(-1, 0, 0),
			new Vector3(1, 0, 0),
			new Vector3(-1, 5, 0),
			new Vector3(1, 5, 0)
		};

		mesh.uv = new[] {
			new Vector2(0, 0),
			new Vector2(1, 0),
			new Vector2(0, 1),
			new Vector2(1, 1)
		};

		mesh.triangles = new[] { 0, 1, 2, 1, 3, 2 };
		mesh.RecalculateNormals();

		smr.material = new Material(Shader.Find("Diffuse"));
		// Each vertex takes weight 1 from one bone, so vertices 0 and 1 (y = 0) move rigidly with
		// bone 0 and vertices 2 and 3 (y = 5) with bone 1.
		var boneWeights = new BoneWeight[4];

		boneWeights[0].boneIndex0 = 0;
		boneWeights[0].weight0 = 1;

		boneWeights[1].boneIndex0 = 0;
		boneWeights[1].weight0 = 1;

		boneWeights[2].boneIndex0 = 1;
		boneWeights[2].weight0 = 1;

		boneWeights[3].boneIndex0 = 1;
		boneWeights[3].weight0 = 1;

		mesh.boneWeights = boneWeights;

		var bones = new Transform[2];
		var bindPoses = new Matrix4x4[2];

		bones[0] = new GameObject("Lower").transform;
		bones[0].transform.parent = transform;
		bones[0].transform.localRotation = Quaternion.identity;
		bones[0].transform.localPosition = Vector3.zero;

		// A bind pose maps mesh space into the bone's space at rest; Lower sits at the root, so
		// its pose is identity, while Upper's shifts the y = 5 vertices to its origin.
		bindPoses[0] = bones[0].worldToLocalMatrix * transform.localToWorldMatrix;

		bones[1] = new GameObject("Upper").transform;
		bones[1].transform.parent = transform;
		bones[1].transform.localRotation = Quaternion.identity;
		bones[1].transform.localPosition = new Vector3(0, 5, 0);

		bindPoses[1] = bones[1].worldToLocalMatrix * transform.localToWorldMatrix;

		mesh.bindposes = bindPoses;

		smr.bones = bones;
		smr.sharedMesh = mesh;

		var curve = new AnimationCurve();
		// Keys go from z = 0 to 3 at one second and back to 0 at two; PingPong plays that back and
		// forth, and the "Lower" path resolves from this object to the child made above.
		curve.keys = new[] {
			new Keyframe(0, 0.0f, 0, 0),
			new Keyframe(1, 3.0f, 0, 0),
			new Keyframe(2, 0.0f, 0, 0)
		};

		var clip = new AnimationClip();
		clip.SetCurve("Lower", typeof(Transform), "m_LocalPosition.z", curve);
		clip.legacy = true;
		clip.wrapMode = WrapMode.PingPong;

		animation.AddClip(clip, "test");
		animation.Play("test");
	}
}
