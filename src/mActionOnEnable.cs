using UnityEngine;

/// <summary>
/// Invokes a unity event on Enable.
/// </summary>
public class mActionOnEnable : MonoBehaviour {

	/// <summary>
	/// The event called on enable.
	/// </summary>
	public UnityEngine.Events.UnityEvent onEnableEvent;

	/// <summary>
	/// Fires on every enable, not only the first.
	/// </summary>
	void OnEnable()
	{
		onEnableEvent.Invoke ();
	}
}
