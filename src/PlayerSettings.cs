/*
 * Per-player component that holds references to transforms, animators, item visuals, number text
 * meshes and speed values; PlayerMovementBase requires it and reads MyTransform from it.
 * CharacterAudio maps an audio state to one of six parts. Each part picks a random clip other than
 * the last one played and remembers its choice in PlayerPrefs under a key built from the part's
 * Name. OnValidate derives those Names from the GameObject's name, so each character's parts get
 * their own keys.
 */
using UnityEngine;
using System;

/// <summary>
/// 
/// Player Settings For Connection Class
/// 
/// </summary>
public class PlayerSettings : MonoBehaviour
{
    public Transform MyTransform;
    public Transform ModelTransform;//آبجت مدل
    
    public CharacterData MyCharacter;
    

    /// <summary>
    /// 
    /// ------------------------------ 
    /// Speed:
    /// !!! the <speed> is the value
    /// we do not need speed factor
    ///
    /// the <factor> should be a Formula which 
    /// converts pixel flush to speedValue
    ///
    /// also <defaultspeed> is equale to normal
    /// speed.
    /// ------------------------------
    ///
    /// </summary>
    public float WalkDefualtSpeed = 15;
    public float WalkSpeed = 15;
    public float EnergyDrinkSpeedRatio = 2;

    public float RunDefualtSpeed = 30;
    public float RunSpeed = 30;

    public float MotorDefaultSpeed = 50;
    public float MotorSpeed = 50;

    public float FallSpeed = 20;

    public float BaloonSpeed = 20;

    /// <summary>
    /// 
    /// ------------------------------ 
    /// Animtor
    /// ------------------------------
    /// 
    /// </summary>
    public Animator CharcterAniamtor; //برای مثال بچه ها یا بزرگسالان
    public Animator ModelAnimator; //برای هانا و دیگر حیونات

    [System.Serializable]
    public class CharacterAudio
    {
        public CharacterAudioPart Oops;
        public CharacterAudioPart Laugh;
        public CharacterAudioPart Angry;
        public CharacterAudioPart Cry;
        public CharacterAudioPart Like;
        public CharacterAudioPart Mock;

        public CharacterAudioPart GetAudioPart(CharacterAudioState state)
        {
            // Every state with a case returns its matching field; any other value falls through to
            // the error below.
            switch (state)
            {
                case CharacterAudioState.Oops:
                    return Oops;

                case CharacterAudioState.Laugh:
                    return Laugh;

                case CharacterAudioState.Angry:
                    return Angry;

                case CharacterAudioState.Cry:
                    return Cry;

                case CharacterAudioState.Like:
                    return Like;

                case CharacterAudioState.Mock:
                    return Mock;
            }
            // Logs the unknown state and returns null, which a caller reading clips from the
            // result must handle.
            Debug.LogError("Character Audio State not found - " + state);
            return null;
        }
    }

    [System.Serializable]
    public class CharacterAudioPart
    {
        public string Name;
        public CharacterAudioState State;
        public AudioClip[] Clips;

        public int LastClip
        {
            get
            {
                // The default -1 means no clip has been played yet, so the first draw accepts any
                // index.
                return PlayerPrefs.GetInt("CharactersAuidioClip" + Name, -1);
            }
            set
            {
                PlayerPrefs.SetInt("CharactersAuidioClip" + Name, value);
            }
        }

        public AudioClip GetAudioClip()
        {
            int random = UnityEngine.Random.Range(0, Clips.Length);
            // Redraws only while more than one clip exists. Example: with 3 clips and last clip 1,
            // draws repeat until they give 0 or 2. With a single clip, index 0 is returned every
            // time. With an empty array, Range(0, 0) gives 0 and Clips[0] throws.
            while (random == LastClip && Clips.Length > 1)
            {
                random = UnityEngine.Random.Range(0, Clips.Length);
            }
            // Kept in PlayerPrefs, so avoiding the repeat also holds across sessions.
            LastClip = random;
            return Clips[random];
        }
    }

    private MeshRenderer[] myMeshRenderer;

    public PlayerItemPlungerDetonator MyPlungerDetonator;

    public GameObject Ice;
    public Animator IceAnimator;

    public Animator CageAnimator;
    public GameObject BadkonakObject;
    public GameObject Ghoti;
    public GameObject Tofang;

    public GameObject GunMuzzle;
    public GameObject ElecticityParticle;

    public GameObject Cage;
    public GameObject Trap;

    public Transform ShootPointTransform;
    public Transform TrapTransform;

    public PlayerItemGhoti MyGhoti;

    public MeshRenderer BadkonakMeshRenderer;

    [ContextMenu("SetLayer")]
    private void SetLayers()
    {
        // By default GetComponentsInChildren finds only active renderers, so renderers on inactive
        // children keep their old layer.
        myMeshRenderer = GetComponentsInChildren<MeshRenderer>();

        for (int i = 0; i < myMeshRenderer.Length; i++)
        {
            myMeshRenderer[i].sortingLayerName = "Player";
            myMeshRenderer[i].sortingOrder = 2;
        }
    }

    [ContextMenu("SetEdits")]
    private void SetEdits()
    {
        // DestroyImmediate is the call that works in edit mode. Afterwards both fields refer to
        // destroyed objects.
        DestroyImmediate(PlayerNumberTextMesh2.gameObject);
        DestroyImmediate(PlayerNumberTextMesh3.gameObject);
    }

    public AudioSource MyAudioSource;

    public CharacterAudio MyAudio;

    public Transform PlayerNumberObj;
    public TextMesh PlayerNumberTextMesh;

    public TextMesh PlayerNumberTextMesh2;
    public TextMesh PlayerNumberTextMesh3;

    public GameObject NameBackPlane;

    // Use this for initialization
    private void Start()
    {
        // Item visuals start hidden, and the balloon renderer reference is fetched here, replacing
        // whatever the inspector held.
        BadkonakObject.SetActive(false);
        BadkonakMeshRenderer = BadkonakObject.GetComponent<MeshRenderer>();
        Ghoti.SetActive(false);
        Tofang.SetActive(false);

    }

    public void SetAnimatorSpeed(float value = 1)
    {
        // Affects only CharcterAniamtor, not ModelAnimator; calling it without an argument
        // restores normal speed 1.
        CharcterAniamtor.speed = value;
    }

    private void OnValidate()
    {
        // For a GameObject named "P1", the Angry part's PlayerPrefs key becomes
        // "CharactersAuidioClipP1Angry"; Oops uses the suffix "Oopse".
        MyAudio.Angry.Name = name + "Angry";
        MyAudio.Cry.Name = name + "Cry";
        MyAudio.Laugh.Name = name + "Laugh";
        MyAudio.Like.Name = name + "Like";
        MyAudio.Mock.Name = name + "Mock";
        MyAudio.Oops.Name = name + "Oopse";
    }
}
