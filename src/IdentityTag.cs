/*
 * Attaches an Identity record to a GameObject so that the scene object carries its asset
 * information.
 */
using UnityEngine;
using UnityEngine.UI;

public class IdentityTag : MonoBehaviour {

	public Identity IdentityInfo;
}
