using UnityEngine;

/// <summary>
/// 
/// A teleport portal: shown on the cell the player leaves (start) and on the cell it reaches
/// 
/// </summary>
public class PlayerITemTeleport : Fish
{
	public Transform MyTransform;
	public SpriteRenderer MySpriteRenderer;
	public Animator MyAnimator;

	public void Activate(Vector3 pos, Sprite sprite, bool isStart)
	{
		MyTransform.position = pos;
		MySpriteRenderer.sprite = sprite;
		base.Activate();
		MyAnimator.SetBool("IsStart", isStart);
	}
}
