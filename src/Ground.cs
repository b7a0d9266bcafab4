/*
 * On start, adds four EdgeCollider2D components along the sprite's bounding rectangle, so other
 * bodies collide with its outline.
 */
using UnityEngine;

public class Ground : MonoBehaviour {

	private const float k_colliderExtent = 1f;

	private void InitializeCollider() {
		// Only with SpriteRenderer
		Bounds bounds = GetComponent<SpriteRenderer>().sprite.bounds;
		// Corners run counter-clockwise from bottom-left and repeat the first, so pairing i with
		// i+1 for i from 0 to 3 closes the rectangle.
		Vector2[] points = new Vector2[]{
			bounds.min,
			new Vector2(bounds.max.x, bounds.min.y),
			bounds.max,
			new Vector2(bounds.min.x, bounds.max.y),
			bounds.min};
		for (int i = 0; i < 4; i++) {
			CreateEdgeCollider(points[i], points[i+1]);
		}
	}

	private void CreateEdgeCollider(Vector2 point1, Vector2 point2) {
		Vector2[] points = new Vector2[] {point1, point2};
		EdgeCollider2D edge = gameObject.AddComponent<EdgeCollider2D>();
		edge.points = points;
	}

	// Use this for initialization
	void Start() {
		InitializeCollider();
	}

	// Update is called once per frame
	void Update() {}
}
