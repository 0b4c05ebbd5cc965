/*
 * Shows an item sprite surrounded by tinted smoke sprites; Activate sets both before the base
 * activation.
 */
using UnityEngine;

public class ItemBoxCoud : Fish {

	public Transform MyTransform;
	public SpriteRenderer ItemRenderer;
	public SpriteRenderer[] SmokeRenderers;
	[ContextMenu("Find")]
	public void FindSmokeRenderers(){
		SpriteRenderer[] all = MyTransform.GetComponentsInChildren<SpriteRenderer>();
		SmokeRenderers = new SpriteRenderer[all.Length - 1];
		int u = 0;
		for(int i = 0; i < all.Length; i++){
			if (all [i].name != ItemRenderer.name) {
				SmokeRenderers [u] = all [i];
				u++;
			}
		}
	}


	public void Activate(Sprite sprite, Color color){
		ItemRenderer.sprite = sprite;
		for(int i = 0; i < SmokeRenderers.Length; i++){
			SmokeRenderers [i].color = color;
		}
		base.Activate ();
	}
}
