/*
 * A text bubble placed under a given parent at a world position and destroyed 2.5 seconds after
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleUI : MonoBehaviour {
	[SerializeField] Text content;

	internal void Initialze(string desc, Transform parent, Vector3 position) {
		transform.SetParent (parent);
		content.text = desc;
		transform.position = position;
		transform.localScale = Vector3.one;
	}

	void Start() {
		Destroy (gameObject, 2.5f);
	}
}
