/*
 * Keeps reusable inactive copies of level prefabs in lists keyed by name. Awake publishes the
 * instance in pm. Start registers 13 keys in two dictionaries that share the same keys, one
 * holding the list and one the prefab to clone, then prefills 42 copies in all.
 * GetGameobjectFromPool hands out the first inactive copy and clones a new one when none is free,
 * so pools only grow.
 */
using System.Collections.Generic;
using UnityEngine;

/* The PoolManager deals with
 * the pooling of clean preset gameobjects
 * so the level stays light */
public class PoolManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake so other scripts can reach the pool, but the dictionaries exist only after
	/// Start, so a fetch before then finds dictPool null.
	/// </summary>
	public static PoolManager pm;
	private GameObject dummy;
	private Dictionary<string, List<GameObject>> dictPool;
	private Dictionary<string, GameObject> dictPrefab;

	public GameObject prefabCube;
	private List<GameObject> poolCube;

	public GameObject prefabBar;
	private List<GameObject> poolBar;

	public GameObject prefabCanon;
	private List<GameObject> poolCanon;

	public GameObject prefabCone;
	private List<GameObject> poolCone;

	public GameObject prefabJump1;
	private List<GameObject> poolJump1;

	public GameObject prefabPushItL;
	private List<GameObject> poolPushItL;

	public GameObject prefabLibItem;
	private List<GameObject> poolLibItem;

	public GameObject prefabBounceWall;
	private List<GameObject> poolBounceWall;

	public GameObject prefabSlideWideU;
	private List<GameObject> poolSlideWideU;

	public GameObject prefabSlidehalfU;
	private List<GameObject> poolSlidehalfU;

	public GameObject prefabSlideU;
	private List<GameObject> poolSlideU;

	public GameObject prefabTimeCapsule;
	private List<GameObject> poolTimeCapsule;

	public GameObject prefabDummyPl;
	private List<GameObject> poolDummyPl;

	private void Awake(){
			pm = this;
	}

	// Use this for initialization
	void Start () {
		// Dictionary.Add throws on a repeated key, so each name can be registered only once.
		dictPool = new Dictionary<string, List<GameObject>> ();
		dictPrefab = new Dictionary<string, GameObject> ();

		poolCube = new List<GameObject> ();
		dictPool.Add ("Cube", poolCube);
		dictPrefab.Add ("Cube", prefabCube);

		poolBar = new List<GameObject> ();
		dictPool.Add ("Bar", poolBar);
		dictPrefab.Add ("Bar", prefabBar);

		poolCanon = new List<GameObject> ();
		dictPool.Add ("Canon", poolCanon);
		dictPrefab.Add ("Canon", prefabCanon);

		poolCone = new List<GameObject> ();
		dictPool.Add ("Cone", poolCone);
		dictPrefab.Add ("Cone", prefabCone);

		poolJump1 = new List<GameObject> ();
		dictPool.Add ("Jump1", poolJump1);
		dictPrefab.Add ("Jump1", prefabJump1);

		poolPushItL = new List<GameObject> ();
		dictPool.Add ("PushItL", poolPushItL);
		dictPrefab.Add ("PushItL", prefabPushItL);

		poolLibItem = new List<GameObject> ();
		dictPool.Add ("LibItem", poolLibItem);
		dictPrefab.Add ("LibItem", prefabLibItem);

		poolBounceWall = new List<GameObject> ();
		dictPool.Add ("BounceWall", poolBounceWall);
		dictPrefab.Add ("BounceWall", prefabBounceWall);

		poolSlideWideU = new List<GameObject> ();
		dictPool.Add ("SlideWideU", poolSlideWideU);
		dictPrefab.Add ("SlideWideU", prefabSlideWideU);

		poolSlideU = new List<GameObject> ();
		dictPool.Add ("SlideU", poolSlideU);
		dictPrefab.Add ("SlideU", prefabSlideU);

		poolSlidehalfU = new List<GameObject> ();
		dictPool.Add ("SlidehalfU", poolSlidehalfU);
		dictPrefab.Add ("SlidehalfU", prefabSlidehalfU);

		poolTimeCapsule = new List<GameObject> ();
		dictPool.Add ("TimeCapsule", poolTimeCapsule);
		dictPrefab.Add ("TimeCapsule", prefabTimeCapsule);

		poolDummyPl = new List<GameObject> ();
		dictPool.Add ("DummyPl", poolDummyPl);
		dictPrefab.Add ("DummyPl", prefabDummyPl);

		// Prefill counts vary by type: 11 for LibItem and 6 for Canon, against 2 for most.
		PopulatePool (poolCube, prefabCube, 2);
		PopulatePool (poolBar, prefabBar, 2);
		PopulatePool (poolCanon, prefabCanon, 6);
		PopulatePool (poolCone, prefabCone, 2);
		PopulatePool (poolPushItL, prefabPushItL, 2);
		PopulatePool (poolJump1, prefabJump1, 2);
		PopulatePool (poolBounceWall, prefabBounceWall, 2);
		PopulatePool (poolSlideWideU, prefabSlideWideU, 2);
		PopulatePool (poolSlidehalfU, prefabSlidehalfU, 4);
		PopulatePool (poolSlideU, prefabSlideU, 2);
		PopulatePool (poolTimeCapsule, prefabTimeCapsule, 3);
		PopulatePool (poolLibItem, prefabLibItem, 11);
		PopulatePool (poolDummyPl, prefabDummyPl, 2);
	}

	/// <summary>
	/// Copies are deactivated at once, so they count as free.
	/// </summary>
	private void PopulatePool(List<GameObject> myList, GameObject myPrefab, int quantity){
		for(int i = 0; i < quantity; i++){
			dummy = Instantiate (myPrefab);
			dummy.SetActive (false);
			myList.Add (dummy);
		}
	}

	/// <summary>
	/// poolKey must be a registered name, or the indexer throws KeyNotFoundException. The object
	/// comes back inactive, and the caller must activate it, or the next call returns the same
	/// object. activeInHierarchy is also false under an inactive parent, so such a child counts as
	/// free.
	/// </summary>
	public GameObject GetGameobjectFromPool(string poolKey){
		foreach(GameObject current in dictPool[poolKey]){
			if(!current.activeInHierarchy){
				return current;
			}
		}
		// When none is free, for example a third Cube request while both Cubes are active, a new
		// clone is made and kept in the pool for reuse.
		dummy = Instantiate(dictPrefab[poolKey]);
		dummy.SetActive (false);
		dictPool [poolKey].Add (dummy);
		return dummy;
	}
}
