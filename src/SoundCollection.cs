using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Enumerates sounds in array order; name lookup builds a dictionary on first use.
/// </summary>
public class SoundCollection : MonoBehaviour, IEnumerable {
	public SoundEvent[]	sounds;
	Dictionary<string,SoundEvent> dict;

	public IEnumerator GetEnumerator(){
		return sounds.GetEnumerator();
	}

	//An alternative is to store the SoundEvents in a static dict since most collections will be alive at all times
	public SoundEvent this[string name] { 
		get {
			// Built only once, so events added to sounds later are never found by name.
			if (dict == null) {
				CreateDictionary ();
			}

			//Return the sound
			if (dict.ContainsKey (name)) {
				return dict [name];
			} else {
				//In case the event could not be found, like in the port segments.
				Debug.LogWarning(String.Format("Tried to acces SoundEvent '{0}' in collection '{1}' but could not be found.",name,base.name),this);
				// Unknown names return null, which callers have to check.
				return null;
			}
		}
	}	

	void CreateDictionary(){
		dict = new Dictionary<string, SoundEvent>();
		foreach (SoundEvent sound in sounds) {
			// The first event with a name wins; later duplicates are skipped.
			if (dict.ContainsKey (sound.name)) {
				Debug.LogWarning(string.Format("Detected multiple sound events with the name '{0}' in currently used collection. Ignoring.", sound.name));
			} else {
				//Fill the dictionary
				dict.Add (sound.name, sound);
			}
		}
	}
}
