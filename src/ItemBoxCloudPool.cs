/*
 * A pool of ItemBoxCoud objects; all of its behaviour comes from Pool<T>.
 */
using UnityEngine;

public class ItemBoxCloudPool : Pool<ItemBoxCoud> {

}
