/*
 * A pool of Dog objects; all of its behaviour comes from Pool<T>.
 */
using UnityEngine;

public class DogPool : Pool<Dog> {

}
