/*
 * Stretches itself and BGQuad to fill the orthographic view and scrolls its texture offset
 * vertically over time.
 */
using UnityEngine;

public class moveTexture : MonoBehaviour {
  
	public Transform BGQuad;
	public float speed = 0.01f;

	void Start(){
		// Size 5 at 16:9 gives 10 by about 17.78 units.
		double ScreenH = Camera.main.orthographicSize * 2.0; 
		double ScreenW = ScreenH * Screen.width / Screen.height;

		transform.localScale = new Vector3((float)ScreenW, (float)ScreenH, 1);
		BGQuad.localScale = new Vector3((float)ScreenW, (float)ScreenH, 1);
	}
	void FixedUpdate()
	{
		Vector2 offset = new Vector2(0f, Time.time * speed);
		gameObject.GetComponent<Renderer>().material.mainTextureOffset = offset;
	}
}
