/*
 * An empty component that only imports the RevMob namespace.
 */
using UnityEngine;
using RevMob;

public class RevMobOperations : MonoBehaviour {

}
