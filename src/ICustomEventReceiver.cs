using UnityEngine;

/// <summary>
/// Contract for components that handle named custom events. They check names at startup, filter
/// with SubscribesToEvent, and register and unregister themselves.
/// </summary>
public interface ICustomEventReceiver {

	/// <summary>
	/// Must check for any illegal custom events - in Start/Awake
	/// </summary>
	void CheckForIllegalCustomEvents();

	/// <summary>
	/// Must handle the event if intended
	/// </summary>
	/// <param name="customEventName">Custom event name</param>
	void ReceiveEvent(string customEventName, Vector3 originPoint);

	/// <summary>
	/// Must answer whether a given custom event name should be passed to this component
	/// </summary>
	/// <param name="customEventName">Custom event name</param>
	bool SubscribesToEvent(string customEventName);


	/// <summary>
	/// Must register the component's event subscription
	/// </summary>
	void RegisterReceiver();

	/// <summary>
	/// Must unregister the component (e.g. when destroyed)
	/// </summary>
	void UnregisterReceiver();
}
