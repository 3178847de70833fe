/*
 * An empty MonoBehaviour: attaching it adds no behaviour at all.
 */
using UnityEngine;

public class ParticleRings : MonoBehaviour {
}
