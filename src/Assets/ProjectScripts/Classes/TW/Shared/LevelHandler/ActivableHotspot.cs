/*
 * Base class for hotspots, holding the active flag, the object shown after the hotspot and
 * per-character flags for who has already tried it; subclasses must override the save and load
 * methods.
 */
using UnityEngine;

public class ActivableHotspot : MonoBehaviour {

    public bool objectIsActive = false;
    public GameObject postHotspot;

    protected bool objectCompleted = false;

	// proprietà che caratterizzano i personaggi che hanno già provato questo hotspot
	protected bool fulmineTried = false;
	protected bool pioggiaTried = false;
	protected bool ventoTried = false;
	protected bool termoTried = false;
	protected bool nuvolaTried = false;
	protected bool neveTried = false;

	//per il salvataggio/verifica 
	protected virtual void SaveGame ()
	{
		// Calling SaveGame or LoadGame without an override throws MissingMethodException at once.
		throw new System.MissingMethodException ("Non è stato implementato il metodo SaveGame per la classe figlio");
	}
	
	protected virtual void LoadGame (){
		throw new System.MissingMethodException ("Non è stato implementato il metodo LoadGame per la classe figlio");
	}	
	
	/// <summary>
	/// Read-only view of objectIsActive, which can still be written directly as a public field.
	/// </summary>
	public bool ObjectIsActive {
		get {
			return this.objectIsActive;
		}
	}	
}
