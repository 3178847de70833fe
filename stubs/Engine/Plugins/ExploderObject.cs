// Stand-in for the Exploder plugin's ExploderObject: Explode() hides the visible parts around it and throws a few fragments of each outward, under the shared "FragmentRoot" object.
using UnityEngine;

namespace Exploder
{
	public class ExploderObject : MonoBehaviour
	{
		const int FragmentsPerPart = 4;
		const float Speed = 15f;

		// The parts are the rendered objects under this object's parent (under itself when it has none), itself aside.
		public void Explode()
		{
			GameObject rootGo = GameObject.Find("FragmentRoot");
			if (rootGo == null) rootGo = new GameObject("FragmentRoot");
			Transform area = transform.parent != null ? transform.parent : transform;
			Vector3 center = transform.position;
			foreach (Renderer part in area.gameObject.GetComponentsInChildren<Renderer>()) {
				if (part.gameObject == gameObject) continue;
				part.enabled = false;
				for (int i = 0; i < FragmentsPerPart; i++) {
					GameObject fragment = new GameObject(part.gameObject.name + " fragment " + i);
					fragment.transform.parent = rootGo.transform;
					fragment.transform.position = part.transform.position;
					Vector3 away = part.transform.position - center + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f));
					fragment.AddComponent<Rigidbody>().velocity = away.normalized * Speed;
				}
			}
		}
	}
}
