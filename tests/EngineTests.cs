using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EngineTests
{
	/// <summary>
	/// Records the messages it gets; its private fields follow the engine's copy rules.
	/// </summary>
	class Probe : MonoBehaviour
	{
		public static List<string> log = new List<string> ();
		[SerializeField] private GameObject _child;
		public List<Transform> refs = new List<Transform> ();
		private int _runtime = 5;
		public int updates;

		public GameObject child { get { return _child; } set { _child = value; } }
		public int runtime { get { return _runtime; } set { _runtime = value; } }

		void Awake () { log.Add (name + ".Awake"); }
		void OnEnable () { log.Add (name + ".OnEnable"); }
		void Start () { log.Add (name + ".Start"); }
		void Update () { updates++; }
		void OnDisable () { log.Add (name + ".OnDisable"); }
		void OnDestroy () { log.Add (name + ".OnDestroy"); }
		void OnTriggerEnter (Collider other) { log.Add (name + ".Enter " + other.name); }
		void OnTriggerExit (Collider other) { log.Add (name + ".Exit " + other.name); }
		void Tick () { log.Add ("Tick " + Time.time.ToString ("0.00")); }

		public IEnumerator Routine ()
		{
			yield return null;
			log.Add ("frame " + Time.frameCount);
			yield return new WaitForSeconds (0.2f);
			log.Add ("seconds " + Time.time.ToString ("0.00"));
			yield return new WaitUntil (() => updates > 10);
			log.Add ("until " + updates);
		}
	}

	static void Fresh ()
	{
		EngineLoop.Reset ();
		PlayerPrefs.DeleteAll ();
		Probe.log.Clear ();
	}

	[Fact]
	public void Lifecycle_ActivationStartUpdateAndDestroyAtEndOfFrame ()
	{
		Fresh ();
		var go = new GameObject ("A");
		go.SetActive (false);
		Probe probe = go.AddComponent<Probe> ();
		Assert.Empty (Probe.log);
		go.SetActive (true);
		Assert.Equal (new[] { "A.Awake", "A.OnEnable" }, Probe.log);
		EngineLoop.RunFrame (0.05f);
		Assert.Equal ("A.Start", Probe.log [2]);
		Assert.Equal (1, probe.updates);

		Object.Destroy (go);
		Assert.True (go != null);
		EngineLoop.RunFrame (0.05f);
		Assert.True (go == null && probe == null);
		Assert.Equal (new[] { "A.OnDisable", "A.OnDestroy" }, Probe.log.GetRange (3, 2));
	}

	[Fact]
	public void Instantiate_ClonesHierarchyAndPointsInnerReferencesAtTheClones ()
	{
		Fresh ();
		GameObject prefab = Prefab.Create ("P");
		var child = new GameObject ("Kid");
		child.transform.SetParent (prefab.transform);
		Probe probe = prefab.AddComponent<Probe> ();
		probe.child = child;
		probe.refs.Add (child.transform);
		probe.runtime = 99;
		Assert.Null (GameObject.Find ("P"));
		Assert.Empty (Probe.log);

		GameObject clone = Object.Instantiate (prefab, new Vector3 (1f, 2f, 3f), Quaternion.identity);
		Probe copy = clone.GetComponent<Probe> ();
		Assert.Equal (clone, GameObject.Find ("P(Clone)"));
		Assert.Equal (GameObject.Find ("P(Clone)/Kid"), copy.child);
		Assert.Equal (copy.child.transform, copy.refs [0]);
		Assert.NotSame (probe.refs, copy.refs);
		Assert.Equal (5, copy.runtime);
		Assert.Equal (new Vector3 (1f, 2f, 3f), clone.transform.position);
		Assert.Equal (new[] { "P(Clone).Awake", "P(Clone).OnEnable" }, Probe.log);
	}

	[Fact]
	public void Timers_CoroutinesAndInvokeFollowScaledTime ()
	{
		Fresh ();
		Probe probe = new GameObject ("T").AddComponent<Probe> ();
		probe.StartCoroutine (probe.Routine ());
		probe.InvokeRepeating ("Tick", 0.1f, 0.2f);
		EngineLoop.Run (0.5f);
		probe.CancelInvoke ();
		EngineLoop.Run (0.5f);
		Assert.Equal (new[] { "T.Awake", "T.OnEnable", "T.Start", "frame 1", "Tick 0.10", "seconds 0.25", "Tick 0.30", "Tick 0.50", "until 11" },
			Probe.log);
		Assert.False (probe.IsInvoking ());
	}

	[Fact]
	public void Physics_RaycastsMasksAndTriggersUseColliderBounds ()
	{
		Fresh ();
		var box = new GameObject ("Box");
		box.AddComponent<BoxCollider> ();
		box.transform.position = new Vector3 (0f, 0f, 5f);
		box.layer = 8;
		RaycastHit hit;
		Assert.True (Physics.Raycast (new Ray (Vector3.zero, Vector3.forward), out hit));
		Assert.Equal ("Box", hit.collider.name);
		Assert.InRange (hit.distance, 4.49f, 4.51f);
		Assert.False (Physics.Raycast (new Ray (Vector3.zero, Vector3.forward), out hit, 100f, 1 << 9));

		var trigger = new GameObject ("Trigger");
		trigger.AddComponent<SphereCollider> ().isTrigger = true;
		trigger.AddComponent<Probe> ();
		trigger.transform.position = new Vector3 (0f, 0f, 5.5f);
		EngineLoop.RunFrame (0.05f);
		trigger.transform.position = new Vector3 (0f, 0f, 20f);
		EngineLoop.RunFrame (0.05f);
		Assert.Contains ("Trigger.Enter Box", Probe.log);
		Assert.Contains ("Trigger.Exit Box", Probe.log);
	}

	[Fact]
	public void PlayerPrefs_SaveWritesAFileTheNextRunReads ()
	{
		Fresh ();
		PlayerPrefs.SetInt ("i", 3);
		PlayerPrefs.SetString ("s", "a\tb");
		PlayerPrefs.Save ();
		EngineLoop.Reset ();
		Assert.Equal (3, PlayerPrefs.GetInt ("i"));
		Assert.Equal ("a\tb", PlayerPrefs.GetString ("s"));
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.Save ();
	}
}
