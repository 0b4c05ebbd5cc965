using UnityEngine;

public class CharacterData : MonoBehaviour {


    #region SWINIMMING

    #endregion

    #region STATIC


    #endregion

    #region FLYING


    #endregion
}
