/*
 * Treasure chest. Initialize places it and tints its lights with the item category's colour. Open
 * plays the box animation and particles, then a coroutine waits smokeActiveTime before spawning a
 * pooled smoke cloud showing the item. After a further DeactiveLightTime it closes the light and
 * hands the item to the open callback. Particles stop 0.7 seconds after that. Update shows the
 * glow only while the box mesh is visible.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Chest : ChestBase
{

    public GameObject BoxObject;

    public Transform MyTransform;

    public Animator BoxAnimator;

    public Transform SmokePosCreate;

    public ItemBoxCoud SmokeObj;

    public Animator LightAniamtor;

    public GameObject ParticleObj;

    public float smokeActiveTime;


    public float DeactiveLightTime;
    private ItemDB.ItemClass _myItem;
    // Use this for initialization
    public override void Initialize(ItemDB.ItemClass item, Vector3 pos)
    {
        MyTransform.position = pos;
        _myItem = item;
		
		for(int i=0;i<LightSpriteRenderer.Length;i++)
		{
			// The tint comes from the category entry, not from the item itself.
			LightSpriteRenderer[i].color = ItemDB.Instance.GetItemClass(_myItem.Category).Color;
		}
    }

    IEnumerator waitForAcitveAnimator(float x)
    {
        yield return new WaitForSeconds(x);
        BoxObject.SetActive(true);
    }

    public SkinnedMeshRenderer BoxRenderer;

    public SpriteRenderer ItemRenderer;

    public GameObject GlowGameObject;

    public SpriteRenderer[] LightSpriteRenderer;

    public override void Activate()
    {
        base.Activate();

    }
    ChestBase.OnChestOpen _openAction;
    public override void Open(ChestBase.OnChestOpen onOpen)
    {

        // Kept so the coroutine can report the item once the delays finish.
        _openAction = onOpen;
        BoxAnimator.SetTrigger("Open");

        ParticleObj.SetActive(true);
        StartCoroutine(waitFowAcitve(smokeActiveTime));


    }
    public override void Deactivate()
    {
        // The cloud is returned on deactivation; SmokeObj may be null if the pool had none.
        if (SmokeObj != null)
            SmokeObj.Deactivate();
        ParticleObj.SetActive(false);
        base.Deactivate();
    }


    IEnumerator waitFowAcitve(float a)
    {
        yield return new WaitForSeconds(a);
        // When the pool has no free cloud, the smoke is skipped but the callback still runs.
        SmokeObj = CoreManager.Instance.ItemBoxCloudPool.GetFreeItem();
        if (SmokeObj != null)
        {
            SmokeObj.MyTransform.position = SmokePosCreate.position;
            SmokeObj.Activate(_myItem.Sprite ,ItemDB.Instance.GetItemClass(_myItem.Category).Color);
        }
        yield return new WaitForSeconds(DeactiveLightTime);
        LightAniamtor.SetTrigger("Close");

		// The callback fires smokeActiveTime plus DeactiveLightTime after Open, for example 1 +
		// 0.5 gives 1.5 s, before the particles stop.
		_openAction(_myItem);
        yield return new WaitForSeconds(0.7f);
        ParticleObj.SetActive(false);
	


    }
    // Update is called once per frame
    void Update()
    {
        // The glow is toggled only when visibility changes.
        if (GlowGameObject.activeSelf != BoxRenderer.isVisible)
        {
            GlowGameObject.SetActive(BoxRenderer.isVisible);
        }
    }
}
