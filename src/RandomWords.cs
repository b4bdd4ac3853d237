using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the nouns that the rest of the program uses to build fart phrases.
/// </summary>
public class RandomWords : MonoBehaviour {		//references:  (scripting: http://docs.unity3d.com/ScriptReference/List.html) (refs for making this: http://answers.unity3d.com/questions/910719/c-how-to-make-a-random-sentence-generator.html)

    public List<string> fartNouns = new List<string>();

    /// <summary>
    /// Filling the list in Awake makes it ready before any other script's Start reads it.
    /// </summary>
    void Awake() {

        // Every noun starts with a space so it can be appended straight after another word.
        fartNouns.Add(" Farts");			//(a space goes before each string, that forces a space between the adjecent and noun)

        fartNouns.Add(" Cheeses Cut");
        fartNouns.Add(" Winds Broken");

        fartNouns.Add(" Rips");

        fartNouns.Add(" Quacks");
        fartNouns.Add(" Trouser Coughs");

        fartNouns.Add(" Bad Dogs");

        fartNouns.Add(" Back Blasts");

        fartNouns.Add(" Little Stinkers");
        fartNouns.Add(" Stink Bombs");

        fartNouns.Add(" Tushy Ticklers");
        fartNouns.Add(" Trunk Tremors");

    }


	void Start () {
	
	}
	

	void Update () {
	
	}
}
