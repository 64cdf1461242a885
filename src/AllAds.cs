/*
 * Declares an empty MonoBehaviour that pulls in Unity's advertisement namespace.
 */
using UnityEngine;
using UnityEngine.Advertisements;


public class AllAds : MonoBehaviour {

}
