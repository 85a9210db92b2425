using UnityEngine;

public class mTextureAssignment : MonoBehaviour {

	public MeshRenderer mainObject;

	public SkinnedMeshRenderer objectToAssign;

	void Start () {
		Invoke("Setup", 2f);
	}

	/// <summary>
	/// Both renderers need at least two material slots. Slot 1 is copied, and Update repeats this
	/// every frame; the shared slots are read, as reading materials makes new copies each time.
	/// </summary>
	void Setup () {
		Material[] materials = objectToAssign.sharedMaterials;
		materials[1] = mainObject.materials[1];
		objectToAssign.sharedMaterials = materials;
	}

	// Update is called once per frame
	void Update () {
		Material[] materials = objectToAssign.sharedMaterials;
		materials[1] = mainObject.materials[1];
		objectToAssign.sharedMaterials = materials;
	}
}
