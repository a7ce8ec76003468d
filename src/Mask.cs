/*
 * Scrolls the _MaskTex texture offset each frame so the mask follows the hero's position relative
 * to the camera.
 */
using UnityEngine;

public class Mask : MonoBehaviour {

    public SpriteRenderer spriteRender;
    public Transform hero;
    public Transform camera;
    bool tiling_add;

    /// <summary>
    /// Divisors scale local offsets to texture units; at 1920x1080, len is -2560.
    /// </summary>
    float len = -1440f * Screen.width / Screen.height,hei = -1440;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        Vector2 pos = new Vector2((hero.localPosition.x - camera.localPosition.x) / len,(hero.localPosition.y - camera.localPosition.y) / hei);
        print(pos);
        spriteRender. material.SetTextureOffset("_MaskTex", pos);
    }
}
