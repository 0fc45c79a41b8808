/*
 * Holds inspector-set release flags and a description; it has no behaviour of its own.
 */
using UnityEngine;

public class ReleaseProfile : MonoBehaviour
{
	public string description;
	public bool unlockAllContent;
	public bool showAdvertisements = false;
	public bool contentStore = false;
}
